/*
 * A SimpleLand car that can fold its wheels into tilted rotors and fly. setwings sets the target
 * tilt and the flight flag. Update eases the tilt there while playing gear and charge sounds.
 * FixedUpdate turns input into a clamped throttle and pushes at every wheel while flying or
 * changing. UpdateWheel poses each wheel, adds pitch and roll corrections in the air, and sets
 * motor or brake torque from the same throttle. Awake also repaints the CarPaint parts from saved
 * colours.
 */
using UnityEngine;

public class FlyingCar : SimpleLand
{
    int gear=1;
    public float angle = 45f;
    float wheelangle;
    float twheelangle;
    float wheelvel;
    bool changing;
    bool flying;
    Vector3 angular;
    Vector3 vectorel;
    float throttle;
    public AudioSource gears;
    public AudioSource charge;
    public bool savecolor;
    bool ggg=true;
    public override void Awake() {
        base.Awake();
        RegisterEvents();
        // Saved colours are applied only when a Color spec exists. Color2 is applied only to
        // paints with ikirenk set, and only when its spec is not "-1".
        if (savecolor == true && GameData.GetCarSpec("Color", string.Empty) != string.Empty)
        {
             foreach (var v in GetComponentsInChildren<CarPaint>())
            {
                if (!GameData.GetCarSpec("Color","-1").Equals("-1"))
                {
                    v.SetColor(new object[] { Utility.Parsecolor(new Color(), GameData.GetCarSpec("Color", "0,0.7,0.4")) });
                }
                if (v.ikirenk && !GameData.GetCarSpec("Color2", "-1").Equals("-1"))
                {
                    v.SetColor2(new object[] { Utility.Parsecolor(new Color(),GameData.GetCarSpec("Color2", "0,0.7,0.4")) });
                }

            }
        }
    }
    /// <summary>
    /// v[0] must be a bool. FixedUpdate rewrites gear from the throttle's sign, so this value holds
    /// only until the next physics step.
    /// </summary>
    void reversegear(object[] v) {
        if ((bool)v[0]) {
            gear = -1;
        } else {
            gear = 1;
        }
    }

    /// <summary>
    /// v[0] must be a bool; true targets the wing angle and turns on flight. changing makes Update
    /// ease wheelangle toward the target. The gears sound starts silent, and Update raises its
    /// volume with the easing speed.
    /// </summary>
    void setwings(object[] v) {
        bool c = (bool)v[0];
        if (c) {
            twheelangle = angle;
        } else {
            twheelangle = 0;
        }
        flying = c;
        changing = true;
        if (gears) {
            gears.Play();
            gears.volume = 0;
        }
        if (flying)
        {
            if (charge)
            {
                charge.Play();
            }
        }
    }

    public void RegisterEvents() {
        GameGUI.RegisterPAdd("setwings", setwings);
        // Calling setwings(false) here starts the car in ground mode and plays the fold-in once.
        setwings(new object[] { false });
        GameGUI.RegisterPAdd("reversegear", reversegear);
    }

    void OnLevelWasLoaded(int level) {
        RegisterEvents();
    }

    public override void Start() {
        base.Start();
    }
    public override void Update() {
        base.Update();
        if (charge && charge.isPlaying)
        {
            // Charge pitch rises with speed. At 100 km/h it is 0.7 + 0.4 = 1.1.
            charge.pitch = 0.7f + speed / 250;
        }
        if (changing) {
            // The tilt eases over about one second and counts as settled once its rate falls below
            // 0.1. The charge sound then stops if the car has landed.
            wheelangle = Mathf.SmoothDamp(wheelangle, twheelangle, ref wheelvel, 1);
            float absd = Mathf.Abs(wheelvel);
            if (gears) {
                gears.volume = absd * 0.1f;
            }
            if (absd < 0.1f) {
                changing = false;
                if (gears) {
                    gears.Stop();
                }
                Debug.Log("done");
                if (flying==false)
                {
                    if (charge)
                    {
                        charge.Stop();
                    }

                }
            }

        }
        pitch = CrossInput.GetAxis("Pitch");
    }	

	public override void FixedUpdate () {
        Vector3 flatforward = transform.forward;
        flatforward.y = 0;
		// Speed is the forward velocity on the horizontal plane, converted from m/s to km/h by
		// 3.6. For example, 20 m/s reads 72.
		speed = Vector3.Dot (rigidbody.velocity, flatforward.normalized) * 3.6f;

        if (speed > 50) {
            CameraShake.Shake(0.05f);
        }

        float input = CrossInput.vertical;

        // In flight the throttle idles at 0.2 and adds 0.9 when the car is falling with no reverse
        // input. For example, input 0 while falling gives 1.1, clamped to 1, and input -1 gives
        // -0.8, clamped to -0.3.
        if (flying) {
            throttle = 0.2f;
            throttle += input;
            if (input >= 0) {
                if (rigidbody.velocity.y < 0) {
                    throttle += 0.9f;
                }
            }
        }
        else {
            throttle = input;
        }

        throttle = Mathf.Clamp(throttle, -0.3f, 1f);
        // Mathf.Sign returns 1 for zero, so zero throttle counts as forward gear.
        gear = (int)Mathf.Sign(throttle);
        if (flying||changing) {
            angular=transform.InverseTransformVector(rigidbody.angularVelocity);
            vectorel = transform.InverseTransformVector(rigidbody.velocity);
            // Opposes half of the sideways velocity as an acceleration, which damps drift while
            // airborne.
            rigidbody.AddForce(transform.right*-vectorel.x*0.5f,ForceMode.Acceleration);
            vectorel.Normalize();
            // Each wheel pushes along its right axis, mirrored by its side of the car, so
            // symmetric tilts add up to thrust. The push scales with mass, throttle and the
            // wheel's force set in UpdateWheel.
            foreach (var v in wheels) {
                rigidbody.AddForceAtPosition(v.transform.right * Mathf.Sign(v.transform.localPosition.x) * rigidbody.mass * 6 * throttle * v.force, v.transform.position);
            }
        }
    }
    float pitch;
    public override void UpdateWheel(ref Wheel w) {
        if (flying||changing) {
            Vector3 v = w.collider.transform.position;
            Quaternion q;
            w.collider.GetWorldPose(out v, out q);
            w.transform.rotation = q;
            w.transform.position = v;

            // xside and zside are ±1 for left/right and front/back, so the corrections tilt
            // opposite corners in opposite directions.
            int xside = (int)Mathf.Sign(w.transform.localPosition.x);
            int zside = (int)Mathf.Sign(w.transform.localPosition.z);

            float tilt = xside * wheelangle;
            float rotpit = transform.forward.y-angular.x*0.8f+vectorel.z*0.1f;
            tilt += (rotpit + CrossInput.GetAxis("Pitch") * 1.5f) * -zside * xside * 3 * gear;
            tilt += (transform.right.y + angular.z * 0.1f) * -10 * gear;
            w.force = 1;
            // When roll plus roll rate passes 0.3, wheels on the side it points to drop to half
            // force, which helps level the car.
            if (Mathf.Abs(transform.right.y + angular.z) > 0.3f)
            {
                if (Mathf.Sign(transform.right.y + angular.z) == xside)
                {
                    w.force = 0.5f;
                }
            }
            w.transform.localEulerAngles = Vector3.forward * tilt;
            if (w.Steer) {
                w.transform.Rotate(0,CrossInput.horizontal*5,0);
            }

            // Pitch input also yaws every wheel by up to 30 degrees, mirrored per side.
            w.transform.Rotate(0, pitch * -30f * xside,0);
            w.ang += w.collider.rpm * Time.deltaTime * 9;
            w.transform.Rotate(w.ang, 0, 0);
        } else {
            Vector3 v = w.collider.transform.position;
            Quaternion q;
            w.collider.GetWorldPose(out v, out q);
            w.transform.rotation = q;
            w.transform.position = v;
        }

        // Any nonzero throttle drives the wheel. Zero throttle cuts the motor and brakes at 50
        // times Torque.
        w.collider.brakeTorque = 0;
        if (throttle != 0) {
            w.collider.motorTorque = throttle * Torque;
        }
        else {
            w.collider.brakeTorque = Torque * 50;
            w.collider.motorTorque = 0;
        }
    }
}
