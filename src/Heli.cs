/*
 * Flies a rigidbody helicopter after SetFly(true). FixedUpdate always runs Stabilize. In flight it
 * also adds speed-based drag, yaw torque, side-slip damping and lift along the propeller's up
 * axis. Update tilts the propeller from pitch input and from the angular and local velocity that
 * FixedUpdate stored, and that tilt steers the next lift force.
 */
using UnityEngine;

public class Heli : MonoBehaviour {

	public AudioSource gears;
	public AudioSource charge;
	[HideInInspector]
	public	bool flyit = false;

	public Transform propeller;
	public Transform probback;
	public Transform probvisual;
	public float angle = 45;

	public float stabforr = 3;
	
	float wheelangle = 0;
	float twheelangle = 0;
	float wheelvel = 0;
	bool changing = false;
	bool flying = false;
	new Rigidbody rigidbody;
	Vector3 com;
	float defdrag;
	float defangulardrag;
	
	Vector3 angular;
	Vector3 vectorel;
	void Start() {
		rigidbody = GetComponent<Rigidbody> ();
		defdrag = rigidbody.drag;
		defangulardrag = rigidbody.angularDrag;
	}
	float throttle = 0;
	float propspeed = 0;
	float propupspeed = 0;
	float speed;
	void Update(){
		throttle = CrossInput.GetAxis ("Throttle");

		if (flyit) {
			float extraz = angular.x;
			// Beyond about upside down, with up.y below -0.3, the correction and the pitch input
			// are mirrored.
			if (transform.up.y < -0.3f) {
				extraz*=-1;
			}
			// The tilt counters nose pitch, pitch rate and forward motion, capped at 0.1. Full
			// pitch input alone then gives (0.25 + 0) × 30 = 7.5 degrees.
			float rotpit = Mathf.Clamp(transform.forward.y - extraz*0.8f + vectorel.z*0.1f,-0.1f,0.1f);
			int flip =1;
			if (transform.up.y < -0.3f) {
				flip=-1;
			}
			propeller.localEulerAngles = Vector3.right * (CrossInput.GetAxis("Pitch")*0.25f*flip + rotpit)*30;		
			probvisual.Rotate( 0, propspeed * 300 * Time.deltaTime, 0);

			if(charge){
				// With propspeed near hover at 9.81, the volume is about 0.49 and the pitch about
				// 1.0.
				charge.volume = propspeed*0.05f;
				charge.pitch = 0.8f+propspeed*0.02f;
				
			}
	
			
		
		}
		
	}
	public void FixedUpdate(){
		speed = Vector3.Dot (rigidbody.velocity, transform.forward);

		Stabilize ();
		if (flyit) {
			float angularlemt = 30;

			float speedKM = 75;

			// Drag rises with speed: at 20 m/s it adds 0.02.
			float extradrag = rigidbody.velocity.magnitude*0.001f;
			rigidbody.drag = defdrag + extradrag;
			rigidbody.angularDrag = defangulardrag * Mathf.Abs(speedKM)/3.6f;
			
			Vector3 desiredVerticalDirection = Quaternion.AngleAxis (rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * angularlemt / speedKM, rigidbody.angularVelocity) * transform.up;
			Vector3 verticalRestoringTorque = Vector3.Cross (desiredVerticalDirection, Vector3.up);
			float flipitr = 1;
			if(transform.up.y < -0.3f){
				verticalRestoringTorque*=-1;
				flipitr=-1;
			}
			
			
			rigidbody.AddTorque (Vector3.up * CrossInput.horizontal * Time.deltaTime * rigidbody.mass * 50 );
			
			angular = transform.InverseTransformVector ( rigidbody.angularVelocity);
			vectorel = transform.InverseTransformVector(rigidbody.velocity);


			float difflem = 0.3f;
				
			// A side slip of 10 m/s meets a counter-acceleration of 3 m/s².
			rigidbody.AddForce (transform.right * -vectorel.x * difflem, ForceMode.Acceleration);
			
			// After normalizing, Update's vectorel.z term depends only on direction and stays
			// within ±0.1.
			vectorel.Normalize ();
					

			Vector3 superforce = propeller.up*flipitr;




			// Base lift equals gravity, so propspeed settles at hover; any pitch input adds up to
			// 2 more.
			float lift = -Physics.gravity.y +  Mathf.Abs(CrossInput.GetAxis("Pitch"))*2;
			
			if(rigidbody.velocity.y < 0){
				// While sinking upright with no down input, lift grows by five times the sink
				// rate, capped at 10; a 1 m/s sink adds 5.
				if(transform.up.y > 0 && CrossInput.vertical >= 0) {
					lift+=Mathf.Min(-rigidbody.velocity.y*5,10);
				}
			}
			lift+= CrossInput.vertical*5;
			
			// propspeed eases toward lift by a deltaTime fraction each step, so thrust lags the
			// input.
			propspeed = Mathf.Lerp (propspeed, lift, Time.deltaTime); 
			
			// The force acts one unit above the centre of mass along local up, so a tilted
			// propeller also turns the body.
			rigidbody.AddForceAtPosition (superforce * rigidbody.mass * propspeed, transform.TransformPoint(rigidbody.centerOfMass) + transform.up * 1f);
			
		}
	}
	Vector3 smoothup;
	void Stabilize(){
		rigidbody.AddForce (transform.up*-2, ForceMode.Acceleration);
		int fliptip = 1;
		if (transform.up.y < -0.3) {
			fliptip=-1;
		}
		// The target up vector leans sideways with horizontal input, by at most 0.5 once speed
		// reaches 50 m/s, so turning banks the craft.
		Vector3 worldupAtPointWaitedFor = Vector3.up*fliptip + transform.right * Mathf.Min(0.5f, Mathf.Abs(speed)/100) * CrossInput.horizontal;
		
		smoothup=Vector3.Lerp (smoothup, worldupAtPointWaitedFor, Time.deltaTime * 2);
		Vector3 worldupAtPoint = smoothup - transform.up;
		// Projecting onto the right axis keeps only the roll part of the mismatch.
		worldupAtPoint = Vector3.Project(worldupAtPoint, transform.right);
		Vector3 atland = worldupAtPoint;
		
		
		
		Vector3 angularvel = transform.InverseTransformVector(rigidbody.angularVelocity);
		angularvel.x = 0;
		angularvel.y = 0;
		atland = transform.InverseTransformVector(atland);
		
		atland.x +=  angularvel.z * 0.5f;
		atland = transform.TransformVector (atland);
		
		
		rigidbody.AddForceAtPosition (atland*rigidbody.mass*stabforr, transform.TransformPoint(rigidbody.centerOfMass + Vector3.up * 0.1f));
	}
	
	public void SetFly(bool fly){		
		flyit = fly;
		
		if (flyit) {
			if(charge)
				charge.Play();
		} else {
			if (charge && charge.isPlaying){
				charge.Stop();
			}
		}
		
		
		if (charge)
			Debug.Log (charge.isPlaying);

		// Clearing rotor speed makes the next take-off spin up from zero.
		if(!fly){
			propspeed = 0;
			propupspeed = 0;
		}	
	}
}
