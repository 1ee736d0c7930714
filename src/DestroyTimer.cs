/*
 * Destroys this component and todestroy once time seconds have passed since Start, or at once when
 * time is zero.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour {
    public float time;
    public GameObject todestroy;

    float currtime;
    void Start() {
        if (time == 0) {
            Destroy(this);
            Destroy(todestroy);
            return;
        }
        currtime = Time.time;
    }

    void Update() {
        if (Time.time - currtime > time) {
            Destroy(this);
            Destroy(todestroy);
        }
    }
}
