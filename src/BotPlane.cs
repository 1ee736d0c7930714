/*
 * Flies an enemy plane forward at a random speed, steering smoothly toward a target point and
 * banking into turns. The target either cycles through the waypoints starting at the nearest one,
 * or is a new random point every few seconds. When a bomb prefab is set, the plane also drops a
 * copy every 5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotPlane : LevelTask {

    float speed;
    Vector3 target;
    Vector3 curr;
    public Waypoints waypoints;
    public GameObject bomb;
    int currway;
    float time;
    float currrot;
    Vector3 currvelocity;

    public float mspeed = 40f;
    public float maxspeed = 75f;
    public override void Start() {
        speed = Random.Range(mspeed, maxspeed);
        curr = transform.position;
        if (waypoints) {
            // The nearest waypoint becomes the first target. Its distance divided by speed gives
            // the wait per leg, which FollowWaypoint reuses for every later leg. For example, 600
            // units at speed 60 gives 10 seconds.
            float mindist = int.MaxValue;
            for (int i = 0; i < waypoints.waypoints.Length; i++) {
                float dist = Vector3.Distance(waypoints.waypoints[i], transform.position);
                if (dist < mindist) {
                    mindist = dist;
                    currway = i;
                }
            }
            time = mindist / speed;
            target = waypoints.waypoints[currway];
            StartCoroutine(FollowWaypoint());
        } else {
            StartCoroutine(RandomTarget());
        }
        if (bomb) {
            StartCoroutine(dropbomb());
        }
    }

    void Update() {
        transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);

        transform.forward = Vector3.SmoothDamp(transform.forward, target - transform.position, ref currvelocity, 2, 2);
        // The bank angle grows with the sideways part of the steering velocity and is clamped to
        // ±30 degrees. It is then applied as a roll after the heading is set.
        currrot += -transform.InverseTransformDirection(currvelocity).x * Time.deltaTime * 30;
        currrot = Mathf.Clamp(currrot, -30, 30);
        transform.Rotate(0, 0, currrot, Space.Self);
    }

    IEnumerator RandomTarget() {
        target = curr + Random.onUnitSphere * 1000 + Random.insideUnitSphere * 5;
        // The target lies about 1000 units away in a random direction, at a height from 50 below
        // to 200 above the start. The integer Range picks a retarget delay of 4 to 7 seconds.
        target.y = Random.Range(curr.y - 50, curr.y + 200);
        yield return new WaitForSeconds(Random.Range(4, 8));
        StartCoroutine(RandomTarget());

    }

    IEnumerator FollowWaypoint() {
        yield return new WaitForSeconds(time);
        currway++;
        if (currway >= waypoints.waypoints.Length) {
            currway = 0;
        }
        target = waypoints.waypoints[currway];
        // The integer Range offsets each waypoint's height by -20 to 19.
        target.y += Random.Range(-20, 20);
        StartCoroutine(FollowWaypoint());
    }

    /// <summary>
    /// Destroying the plane reports its task as finished and lowers the generator's enemy count.
    /// </summary>
    void OnDestroy() {
        TaskFinished();
        EnemyGenerator.enemycount--;
    }

    IEnumerator dropbomb() {
        yield return new WaitForSeconds(5);
        GameObject g = Instantiate(bomb);
        Vector3 v = transform.position;
        v.y -= 10;
        g.transform.position = v;
        StartCoroutine(dropbomb());
    }

    /// <summary>
    /// The plane offers exactly one task, a default TQuest.
    /// </summary>
    public override IEnumerable<LevelManager.TQuest> GetTasks() {
        yield return default(LevelManager.TQuest);
    }
}
