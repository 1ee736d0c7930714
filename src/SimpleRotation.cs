/*
 * Spins the object around local Z at speed degrees per second.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {

	public float speed;

	void Update () {

		transform.localRotation = Quaternion.Euler(0,0,speed*Time.time);
	}
}
