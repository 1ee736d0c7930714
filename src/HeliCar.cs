/*
 * Extends SimpleLand into a car that can switch to flight. Awake repaints child CarPaint parts
 * from the Color saved in GameData. Update smooths rotor speed toward throttle and, while flying,
 * tilts and spins the rotor parts. FixedUpdate turns that speed into thrust along the propeller
 * and adds righting, yaw and pitch torques. UpdateWheel drives or brakes each wheel from throttle.
 */
using UnityEngine;

public class HeliCar : SimpleLand {
	
	public AudioSource gears;
	public AudioSource charge;
	
	[HideInInspector]
	public bool flyit = false;
	
	public Transform propeller;
	public Transform probback;
	public Transform probvisual;
	public float angle = 45;
	
	
	float wheelangle = 0;
	float twheelangle = 0;
	float wheelvel = 0;
	bool changing = false;
	bool flying = false;
	
	public override void Awake(){
		base.Awake ();

		// Repainting is skipped when no Color spec is stored, so the model keeps its own colors.
		if (GameData.GetCarSpec ("Color", string.Empty) != string.Empty) {
			foreach(CarPaint paint in GetComponentsInChildren<CarPaint>())
				paint.SetColor(Utility.Parsecolor(default(Color), GameData.GetCarSpec ("Color", "0,0.7,0.4")));
		}

	}
	public override void Start () {
		base.Start ();
	}
	public void SetFly(bool fly){		
		flyit = fly;
	
		if(flyit){
			if(charge)
			charge.Play();
		}else {

			if(charge && charge.isPlaying){

				charge.Stop();
			}
		}
		
		
	
		if(!fly){
			propspeed = 0;
			propupspeed = 0;
		}

	}
	float rotpit = 0;
	float proprot = 0;
	Vector3 angular= new Vector3();
	Vector3 vectorel;
	float throttle = 0;
	
	float propspeed = 0;
	float propupspeed = 0;
	public override void Update () {
		base.Update ();

		throttle = CrossInput.GetAxis ("Throttle");
		// With a one-second smoothing time, rotor speed approaches throttle × 2000; this runs on
		// the ground too.
		propspeed = Mathf.SmoothDamp (propspeed, throttle * 2000, ref propupspeed, 1);
		if (flyit) {
			
			rotpit = Mathf.Clamp (transform.forward.y - angular.x*0.8f + vectorel.z*0.1f,-1,1);
			probback.Rotate (0, rotpit * 10 * Time.deltaTime,0,Space.Self);
			propeller.localEulerAngles = Vector3.right*rotpit*15;		
			probvisual.Rotate( 0, propspeed * Time.deltaTime, 0);
			if(charge){
				// At 2000 the engine pitch reaches 0.8 + 0.6 = 1.4.
				charge.pitch = 0.8f+propspeed*0.0003f;
			}
		}

	}
	bool ggg = true;
	public override void FixedUpdate () {
		if (flyit) {

	
			float angularlemt = 30;
			float speedKM = 75;
			

			Vector3 desiredVerticalDirection = Quaternion.AngleAxis (rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * angularlemt / speedKM, rigidbody.angularVelocity) * transform.up;
			
			Vector3 verticalRestoringTorque = Vector3.Cross (desiredVerticalDirection, Vector3.up);
			// When upside down, thrust is halved and reversed so that it still points upward in
			// world space.
			float flipitr = 0.5f;
			if(transform.up.y < 0){
				verticalRestoringTorque *=-1;
				flipitr = -0.5f;
			}
		
			// The righting torque is the cross product of the tilted up vector with world up,
			// scaled by 75 × 75 × 2 = 11250.
			rigidbody.AddTorque ( verticalRestoringTorque * speedKM * speedKM * 2);
			rigidbody.AddTorque(transform.up * CrossInput.horizontal * Time.deltaTime * rigidbody.mass * 60 + transform.right * CrossInput.GetAxis("Pitch") * rigidbody.mass*  10 );
		
			angular = transform.InverseTransformVector ( rigidbody.angularVelocity);
			vectorel = transform.InverseTransformVector(rigidbody.velocity).normalized;
			


			// At propspeed 2000 and a 0.02 s step, this force is 20 times the mass.
			rigidbody.AddForce (propeller.transform.up*rigidbody.mass*propspeed * flipitr * Time.deltaTime);
	
			}

			
	}
	public override void UpdateWheel (ref SimpleLand.Wheel w)
	{
				Vector3 pos = w.collider.transform.position;
				Quaternion quat;
			

				// The wheel mesh follows the collider's simulated pose, and pos is overwritten
				// here.
				w.collider.GetWorldPose (out pos, out quat);
				w.transform.rotation = quat;
				w.transform.position = pos;
			
			 throttle = CrossInput.GetAxis("Throttle");
			w.collider.brakeTorque = 0;
			// Throttle at or below zero brakes with fifty times Torque and cuts the motor, so
			// there is no reverse.
			if(throttle > 0){
				w.collider.motorTorque = throttle*Torque;
			}else{
				w.collider.brakeTorque = Torque * 50;
				w.collider.motorTorque = 0;
			}

		
	}
}
