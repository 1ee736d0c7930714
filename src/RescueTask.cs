/*
 * A carried objective. When a rigidbody named "Rescue" touches it, the object attaches to that
 * body; when it then enters an object named "Drop", it finishes the task and attaches there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RescueTask : LevelTask {
    Transform targ = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger Enterr");
        // targ stays set after pickup, so a second "Rescue" contact does not attach it again.
        if (targ == null && other.attachedRigidbody.name == "Rescue")
        {
            targ = other.attachedRigidbody.transform;
            var g = GetComponentInChildren<Animator>();
            if (g)
            {
                g.SetTrigger("Hold");
                if (transform.Find("Quad"))
                    transform.Find("Quad").gameObject.SetActive(false);
            }
            transform.position = targ.position;
            // Its up axis is turned opposite the target's forward before parenting, so it keeps
            // that pose relative to the target.
            transform.up = -targ.forward;
            transform.parent = targ;

        }
        else if (other.gameObject.name == "Drop")
        {
            TaskFinished();
            targ = other.transform;
            transform.position = targ.position;
            transform.up = -targ.forward;
            transform.parent = targ;
        }
    }

    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        return null;
    }
}
