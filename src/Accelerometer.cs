/*
 * Feeds sideways device tilt straight into the Horizontal axis, with a small dead zone around
 * level.
 */
using UnityEngine;

public class Accelerometer : MonoBehaviour {

	void Awake(){

	}
	void Update () {
		float v = Input.acceleration.x;

		if (Mathf.Abs (v) < 0.03f)
				CrossInput.SetAxis ("Horizontal", 0);
		else
				CrossInput.SetAxis ("Horizontal", v * 2);
	}
}
