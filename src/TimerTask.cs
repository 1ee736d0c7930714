/*
 * A countdown objective. It leaves the required task list at once, so the level completes through
 * its other tasks, and it fails the level if time drops below zero first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimerTask : LevelTask {
    public float time = 5;


    public override void Start()
    {
        base.Start();
        LevelManager.instance.EnableTimer(time);
        TaskFinished();
    }
    void Update()
    {
        time -= Time.deltaTime;
        LevelManager.instance.SetTimer(time);
        if (time < 0)
        {
            TaskFailed();
            Destroy(this);
        }
    }

    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        LevelManager.TQuest task = new LevelManager.TQuest();
        task.key = "time";
        // The quest shows whole seconds, so 5.9 shows as 5.
        task.count = (int)time;
        task.format = "in {0} seconds";
        yield return task;
    }
}
