/*
 * Simulates a hot-air balloon. GUI events switch the burner and a cooling vent, Update heats or
 * cools the gas and records the altitude, and FixedUpdate turns heat into lift, adds the WindLevel
 * vector for the current 100-unit height band, and applies righting and steering torques. Awake
 * registers the events before Start fetches the particles and the wind level that thrust and
 * FixedUpdate use.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {
    new Rigidbody rigidbody;
    public float heat = 120f;
    public Transform firepar;
    public AnimationCurve heating;
    ParticleSystem[] particles;
    float cooling = 0.05f;
    WindLevel level;
    float altitude;
    bool heatit;
    void Awake() {
        RegisterEvents();
    }
    void Start() {
        rigidbody = GetComponent<Rigidbody>();
        rigidbody.centerOfMass = transform.Find("com").localPosition;
        particles = firepar.GetComponentsInChildren<ParticleSystem>();
        level = FindObjectOfType<WindLevel>();
    }

    public object GetHeat() {
        return ((int)heat).ToString() + "C";
    }
    public object GetAltitude() {
        return ((int)altitude).ToString();
    }

    public void RegisterEvents() {
        GameGUI.RegisterP("thrust", thrust);
        GameGUI.RegisterPAdd("air", air);
        GameGUI.Register("heat", GetHeat);
        GameGUI.Register("altitude", GetAltitude);
    }
    /// <summary>
    /// v[0] must be a bool; it sets the burner flag that Update reads, and it shows or hides the
    /// flame particles and their child objects.
    /// </summary>
    void thrust(object[] v) {
        heatit = (bool)v[0];

        foreach (var p in particles) {			
            if (heatit) {
                p.Play();
            }
            else {
                p.Stop();
            }
            foreach (Transform t in p.transform) {              
                t.gameObject.SetActive(heatit);
            }
        }
    }

    /// <summary>
    /// Opening the vent raises the cooling rate a hundredfold, from 0.05 to 5 degrees per second.
    /// </summary>
    void air(object[] v) {
        if ((bool)v[0]) {
            cooling = 5f;
        } else {
            cooling = 0.05f;
        }
    }
    void Update() {
        if (heatit) {
            // The curve is sampled by how far the heat is below 120. At heat 60 it reads the curve
            // at 0.5, and the result is scaled by 5 per second.
            heat += heating.Evaluate((120 - heat) / 120) * Time.deltaTime * 5f;
        }
        // Cooling stops at 20, so heat does not drift below that floor through cooling alone.
        if (heat > 20) {
            heat -= Time.deltaTime * cooling;
        }

        altitude = transform.position.y;
    }

    void FixedUpdate() {
        // Each degree above 20 gives 0.12 of upward acceleration, and height subtracts 0.001 per
        // unit. For example, heat 70 at y 500 gives 6 - 0.5 = 5.5.
        float lift = ((heat - 20) * 0.12f - transform.position.y * 0.001f);

        // The wind band is chosen by hundreds of altitude and clamped to the array. Altitude 250
        // picks index 2, and a negative altitude picks index 0.
        int i = (int)altitude / 100;
        i = Mathf.Clamp(i, 0, level.levels.Length - 1);
        rigidbody.AddForce(Vector3.up * lift + level.levels[i], ForceMode.Acceleration);

        float maxlen = 30;
        // righting is 0 when lift is 0, and the division below then gives no finite angle.
        float righting = 5f * lift;
        var v = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * maxlen / righting, rigidbody.angularVelocity) * transform.up;
        Vector3 rotAxis = Vector3.Cross(v, Vector3.up);
        rigidbody.AddTorque(rotAxis * righting * righting * 2 + Vector3.Cross(transform.forward, rigidbody.velocity) * 150 * Time.deltaTime);
        rigidbody.AddTorque((transform.up * CrossInput.horizontal * Time.deltaTime * rigidbody.mass * 60f) + transform.right * CrossInput.GetAxis("Pitch") * rigidbody.mass * 10f, ForceMode.Force);

    }
}
