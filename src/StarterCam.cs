/*
 * Points a camera from named pose transforms under poses. SetCam picks the child with the given
 * name, or the one named Default, on the last started instance. LateUpdate snaps to that pose
 * horizontally, eases the height toward it and aims 50 units along its forward.
 */
using UnityEngine;

public class StarterCam : MonoBehaviour {

	public Transform poses;

	static StarterCam instance;
	void Start () {
		instance = this;

	}
	
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	Transform target;
	void LateUpdate() {
		if (!target)
			return;
		
		float wantedRotationAngle =target.eulerAngles.y;
		float wantedHeight = target.position.y;
		
		// Current values
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

	
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, 
		                                       wantedRotationAngle, 
		                                       rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		transform.position = target.position;
	

		// Only the height is eased; at heightDamping 2 and 60 fps, about 3% of the gap closes each
		// frame.
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target
		transform.LookAt(target.position + target.forward*50);
	}
	public static void SetCam( string name){
		// Calls made before any instance has started do nothing.
		if (!instance)
			return;
		Transform trans = instance.poses.Find (name);
		if (trans) {
			instance.target = trans;
		} else {
			instance.target = instance.poses.Find ("Default");
		}
	}


}
