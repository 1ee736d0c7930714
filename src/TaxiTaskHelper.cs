/*
 * A trigger on the taxi waypoint that detects the player's car stopping inside it. While the car
 * moves slower than 2 units per second it is frozen, the camera turns to the character and the
 * boarding or leaving animation plays. Once more than 2 seconds have passed since entry, it
 * releases the car and calls SetWaypoint, which moves the waypoint on.
 */
using UnityEngine;

public class TaxiTaskHelper : MonoBehaviour {

    public TaxiTask task;

    float staytime = 0;

    public float ltime = -1;
	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.attachedRigidbody.gameObject.tag.Equals("Player"))
            staytime = Time.time;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.attachedRigidbody.gameObject.tag.Equals("Player") && !task.debug)
        {
            if (other.attachedRigidbody.velocity.magnitude < 2)
            {
                // Runs the stay logic at most once every half second; a stay frame at 3.2 after
                // one at 3.0 is skipped.
                if (Time.time - ltime < 0.5f)
                    return;
                ltime = Time.time;
                other.attachedRigidbody.constraints = RigidbodyConstraints.FreezeAll;
                if (NewCamera.instance)
                    NewCamera.instance.t_target = task.adam.transform;

                if (task.adam)
                {
                    if (task.inside)
                    {
                        task.adam.GetComponent<Animator>().SetTrigger("JumpIn");
                        task.adam.transform.LookAt(other.transform);
                    }
                    else
                    {
                        task.adam.SetActive(true);
                        task.adam.transform.position = other.attachedRigidbody.position + Vector3.up;
                        task.adam.transform.eulerAngles = Vector3.zero;
                        task.adam.GetComponent<Animator>().SetTrigger("JumpOut");
                    }
                }


                if (Time.time - staytime > 2) {
                    other.attachedRigidbody.constraints = RigidbodyConstraints.None;
                    if (NewCamera.instance)
                        NewCamera.instance.t_target = null;
                    task.SetWaypoint();
                }
            }
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
