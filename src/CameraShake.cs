/*
 * Shakes this transform by a decaying random offset; Shake sets the strength on the last started
 * instance.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake instance;
	void Start(){
		instance = this;
		Shake (0.5f);
	}
	public float shake = 0;

	void Update () {
	}
	public Vector3 lpos;
	void LateUpdate(){
		if (shake > 0) {
			Vector3 aux = Random.insideUnitSphere * shake * Time.deltaTime * 10;
			// Removing last frame's offset before adding the new one keeps the camera from
			// drifting away.
			transform.Translate(aux - lpos );
			lpos = aux;
			// Strength falls by 1.5 per second, so the 0.5 set in Start lasts about a third of a
			// second.
			shake -= Time.deltaTime * 1.5f;
			if(shake < 0){
				transform.Translate(-lpos);
				lpos = Vector3.zero;
			}
		}
	}

	public static void Shake(float d){
		if (!instance)
			return;
		instance.shake = d;

	}
}
