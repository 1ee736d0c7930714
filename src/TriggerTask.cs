/*
 * Finishes its task on any trigger entry, first killing the parent's Health component if there is
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerTask : LevelTask {

    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        return null;
    }

    void OnTriggerEnter()
    {
        if (transform.parent.GetComponent<Health>())
        {
            transform.parent.GetComponent<Health>().Die();
        }
        TaskFinished();
    }

}
