/*
 * Holds a vehicle's camera modes and a cursor into them: NextCam advances and wraps to the first
 * entry, and GetCam returns the current one.
 */
using UnityEngine;

public class NewCameraSettings : MonoBehaviour {

	[System.Serializable]
	public struct CameraSetting{
		public CameraType type;		public Transform container;
	}

	public CameraSetting[] settings;

	int currindex = 0;
	void Start () {
		// With an empty list, this component removes itself at Start.
		if (settings.Length == 0)
			Destroy (this);
	}
	

	void Update () {
	
	}

	public CameraSetting NextCam(){
		currindex++;
		if (currindex >= settings.Length) {
			currindex = 0;
		}
		return settings [currindex];
	}
	public CameraSetting GetCam(){

		return settings [currindex];
	}
}
