/*
 * Turns device tilt into the Horizontal, Vertical and Pitch axes of CrossInput. Start and the
 * calibrateac GUI command both store the current reading as the rest pose. Each frame, the raw
 * reading is rotated by the stored inverse matrix, so holding the device at that pose reads as no
 * tilt.
 */
using UnityEngine;

public class AcceleroInput : MonoBehaviour {

	public float xcal = 0;
	public float ycal = 0;

	public float x;

	Matrix4x4 calibrationMatrix;
	Vector3 val;
	Vector3 wantedDeadzone = Vector3.zero;
	

	public bool vert = true;
	void Awake() 
	{
		GameGUI.RegisterP ("calibrateac", calibrateAccelerometer);
		GameGUI.RegisterP ("setaccelo", setaccelo);
	}
	
	public void calibarate(object[] o)
	{
		xcal = Input.acceleration.x;
		ycal = Input.acceleration.y;
	}
	
	void calibrateAccelerometer(object[] o)
	{
		wantedDeadzone = Input.acceleration;
		Quaternion rotateQuaternion = Quaternion.FromToRotation(Vector3.back, wantedDeadzone);
		// FromToRotation maps Vector3.back onto the rest reading, so its inverse maps that reading
		// back onto Vector3.back, whose x and y are zero.
		calibrationMatrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, Vector3.one).inverse;
		
		Debug.Log ("calibarating");
	}
	void setaccelo(object[] o){
	}
	Vector3 getAccelerometer(Vector3 accelerator)
	{
		return calibrationMatrix.MultiplyVector(accelerator);
	}
	private void Start()
	{
		calibrateAccelerometer (null);
		setaccelo (null);
	}
	void Update () {
		val = getAccelerometer (Input.acceleration);
		// Doubling and then clamping gives full input from 0.5 onward; for example, val.x of 0.3
		// gives 0.6.
		CrossInput.SetAxis ("Horizontal", Mathf.Clamp (val.x * 2, -1, 1));
		if (vert)
			CrossInput.SetAxis ("Vertical", Mathf.Clamp (val.y * 2, -1, 1));
		CrossInput.SetAxis ("Pitch", Mathf.Clamp (val.y * 2, -1, 1));
	}
}
