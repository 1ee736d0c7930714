/*
 * Alternates between waiting fliptime seconds and turning 180 degrees about local Y at speed
 * degrees per second.
 */
using UnityEngine;

public class Flipper : MonoBehaviour {
    public float fliptime = 1.5f;
    float time;
    public float speed = 100;
    bool flipping;
    float fliprot;
	void Start () {
        time = Time.time;
    }

    void Update() {
        if (flipping) {
            float v = Time.deltaTime * speed;
            // The last step is clipped so each flip totals exactly 180 degrees. At fliprot 170
            // with a step of 15, only 10 is turned, and the wait timer restarts.
            if (fliprot + v > 180) {
                v = 180-fliprot;
                flipping = false;
                time = Time.time;
            }
            fliprot += v;
            transform.Rotate(0, v, 0);
        } else {
            if (Time.time - time > fliptime) {
                flipping = true;
                fliprot = 0;
            }
        }
    }
}
