/*
 * Abstract base for level objectives. It caches the LevelManager on Start and forwards failure and
 * completion to it, and subclasses describe their quest entries through GetTasks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class LevelTask : MonoBehaviour
{

    protected LevelManager manager;
    public Sprite icon;
    [System.NonSerialized]
    protected bool running;

    public bool optional;
    public string desc;
    // Use this for initialization
    public virtual void Start()
    {
        manager = LevelManager.instance;
    }

    public void TaskFailed()
    {
        LevelManager.LevelFailed();
    }

    public void TaskFinished()
    {

        LevelManager.TaskFinished(this);
    }

    public abstract IEnumerable<LevelManager.TQuest> GetTasks();
}
