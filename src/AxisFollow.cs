/*
 * Each frame, moves this object to the target's position with its height either set to y or raised
 * by y; the target defaults to the player.
 */
using UnityEngine;

public class AxisFollow : MonoBehaviour {
    public float y = 450f;
    public bool additive;
    public Transform target;
    Vector3 tmp;
    void Start() {
        if (!target) {
            target = GameManager.GetPlayer().transform;
        }
    }

    void Update() {
        tmp = target.position;
        if (additive) {
            tmp.y += y;
        } else {
            tmp.y = y;
        }
        transform.position = tmp;

    }
}
