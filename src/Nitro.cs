/*
 * Toggles a nitro boost from the "nitro" GUI event. Set shows or hides the particles and their
 * children. While the boost is on, FixedUpdate pushes the parent rigidbody forward.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {
    public bool nitro;
    public float force = 10f;
    Rigidbody rigid;
    void Awake() {
        // The boost starts off, with its particles hidden.
        Set(false);
        RegisterEvents();
    }
    public void RegisterEvents() {
        GameGUI.RegisterPAdd("nitro", changenitro);
    }

    void OnLevelWasLoaded(int level) {
        RegisterEvents();
    }

    void Start() {
        rigid = GetComponentInParent<Rigidbody>();
    }

    void FixedUpdate() {
        if (nitro) {
            // The force scales with mass, so the boost acceleration does not depend on mass. With
            // a step of 0.02, 10 × 0.02 × 75 gives 15 per unit of mass.
            rigid.AddForce(rigid.transform.forward * force * rigid.mass * Time.fixedDeltaTime * 75, ForceMode.Force);
        }
    }

    void changenitro(object[] v) {
        Set((bool)v[0]);
    }

    public void Set(bool val) {
        foreach (var p in GetComponentsInChildren<ParticleSystem>()) {
            if (val) {
                p.Play();
            }
            else {
                p.Stop();
            }
            foreach (Transform t in p.transform) {
                t.gameObject.SetActive(val);
            }
        }
        nitro = val;
    }
}
