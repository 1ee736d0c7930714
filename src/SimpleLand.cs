using UnityEngine;

/// <summary>
/// The land-vehicle base: steers and drives its wheels from the virtual axes.
/// </summary>
public class SimpleLand : MonoBehaviour {
    [System.Serializable]
    public struct Wheel {
        public WheelCollider collider;
        public Transform transform;
        public float force;
        public bool Steer;
        public float ang;
    }

    protected Rigidbody rigidbody;
    /// <summary>
    /// Forward speed in km/h.
    /// </summary>
    public float speed;
    public float Torque = 100f;
    public Wheel[] wheels;

    public virtual void Awake() {
        rigidbody = GetComponent<Rigidbody>();
    }

    public virtual void Start() {
    }

    public virtual void Update() {
        for (int i = 0; i < wheels.Length; i++) {
            if (wheels[i].Steer) {
                wheels[i].collider.steerAngle = CrossInput.horizontal * 30f;
            }
            UpdateWheel(ref wheels[i]);
        }
    }

    public virtual void FixedUpdate() {
        speed = Vector3.Dot(rigidbody.velocity, transform.forward) * 3.6f;
    }

    /// <summary>
    /// Puts the wheel on its collider's pose and drives it from the vertical axis.
    /// </summary>
    public virtual void UpdateWheel(ref Wheel w) {
        Vector3 pos;
        Quaternion rot;
        w.collider.GetWorldPose(out pos, out rot);
        w.transform.position = pos;
        w.transform.rotation = rot;
        w.collider.motorTorque = CrossInput.vertical * Torque;
    }
}
