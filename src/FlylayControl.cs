using UnityEngine;

/// <summary>
/// Plane flight on the vehicle's Rigidbody while this control is enabled.
/// </summary>
public class FlylayControl : MonoBehaviour {
    public float thrust = 20f;
    public float lift = 0.02f;
    public float turn = 2f;
    protected Rigidbody rigid;

    void Awake() {
        rigid = GetComponent<Rigidbody>();
    }

    protected virtual bool Flying() {
        return true;
    }

    /// <summary>
    /// Thrust from the throttle, lift that grows with the square of forward speed, and pitch, roll
    /// and yaw from the sticks.
    /// </summary>
    void FixedUpdate() {
        if (!Flying())
            return;
        float forwardspeed = Vector3.Dot(rigid.velocity, transform.forward);
        rigid.AddForce(transform.forward * CrossInput.GetAxis("Throttle") * thrust, ForceMode.Acceleration);
        rigid.AddForce(transform.up * forwardspeed * forwardspeed * lift, ForceMode.Acceleration);
        Vector3 steer = transform.right * CrossInput.GetAxis("Pitch") - transform.forward * CrossInput.horizontal + transform.up * CrossInput.horizontal * 0.5f;
        rigid.AddTorque(steer * turn, ForceMode.Acceleration);
    }
}
