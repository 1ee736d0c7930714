/*
 * Follows the player with a rig whose first child is an offset pivot. Each NewCameraSettings entry
 * on the player gives a follow mode and a local pose, which SetCam copies onto that pivot. The
 * cameraswitch GUI command cycles through the entries. LateUpdate tracks t_target when it is set
 * and the player otherwise.
 */
using UnityEngine;

public class NewCamera : MonoBehaviour {

	[SerializeField] private float m_TurnSpeed =1 ;
	public static NewCamera instance;
	Transform c_target;
	[System.NonSerialized]public Transform t_target;
	Vector3 m_RollUp;

	CameraType type;
	NewCameraSettings settings;
	
	public Transform offset;
	
	void Awake(){
		GameGUI.RegisterP ("cameraswitch", switchcam);

	}
	void Start(){
		c_target = GameManager.GetPlayer ().transform;
		settings = c_target.GetComponent<NewCameraSettings>();
		instance = this;
		// The pose from SetCam is applied to child 0, so the rig needs at least one child.
		offset = transform.GetChild (0);

		if (settings) {
			SetCam(settings.GetCam());
		}
	}
	public void switchcam(object[] v){
		if (settings) {
			
			SetCam (settings.NextCam ());
			
		}
	}
	public void SetCam(NewCameraSettings.CameraSetting c){
		type = c.type;

		offset.transform.localPosition = c.container.localPosition;
		offset.transform.localRotation = c.container.localRotation;
	}

	void LateUpdate(){
		Transform target;
		if (t_target)
			target = t_target;
		else
			target = c_target;

		switch (type) {
		case CameraType.SmoothFollow:
			transform.position = target.position;
			Vector3 aux = target.forward;
			// Scaling the vertical part of forward to 30% limits how far the camera pitches with
			// the target. The rotation eases toward it by m_TurnSpeed × deltaTime each frame.
			aux.y *= 0.3f;
			m_RollUp = Vector3.up;
			Quaternion turnRotation = Quaternion.LookRotation(aux, m_RollUp);	

			transform.rotation = Quaternion.Lerp(transform.rotation, turnRotation, m_TurnSpeed * Time.deltaTime);
			break;
		case CameraType.Fixed:
			transform.position = target.position;
			transform.rotation = target.rotation;
			break;
		}
		

	}
}
