using UnityEngine;

/// <summary>
/// A missile under the plane: once fired it flies to its target and hits it.
/// </summary>
public class Weapon : MonoBehaviour {
    public GameObject target;
    public float speed = 150f;
    public float damage = 100f;
    public float lifetime = 5f;
    bool fired;

    public void Fire() {
        transform.parent = null;
        fired = true;
        Destroy(gameObject, lifetime);
    }

    void Update() {
        if (!fired)
            return;
        float step = speed * Time.deltaTime;
        // Without a target the missile flies straight on.
        if (!target) {
            transform.Translate(Vector3.forward * step);
            return;
        }
        Vector3 to = target.transform.position - transform.position;
        if (to.magnitude <= step) {
            Hitable h = target.GetComponentInParent<Hitable>();
            if (h)
                h.Hit(damage);
            Destroy(gameObject);
            return;
        }
        transform.LookAt(target.transform.position);
        transform.position += to.normalized * step;
    }
}
