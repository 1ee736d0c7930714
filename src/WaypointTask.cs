/*
 * Moves itself along a Waypoints path, one point per trigger entry, and finishes the task once
 * CheckIndex accepts the advanced index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaypointTask : LevelTask {

    public Waypoints waypoint;

    int curr;
    public override void Start()
    {
        base.Start();
        transform.position = waypoint.GetWay(curr);
    }

    void Update()
    {

    }

    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        return null;
    }

    void OnTriggerEnter()
    {
        ++curr;
        if (waypoint.CheckIndex(curr))
        {
            TaskFinished();
        }
        else
            transform.position = waypoint.GetWay(curr);
    }
}
