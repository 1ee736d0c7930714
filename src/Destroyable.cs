/*
 * A Hitable that breaks on death. With a destroyed prefab, it spawns that prefab in its own place
 * and is removed.
 */
using UnityEngine;

public class Destroyable : Hitable {
    public GameObject destroyed;
    public int mass = 50;
    void Start() {

    }

    void Update() {

    }

    public override void OnDead() {
        base.OnDead();
        Destroyit();
    }

    public void Destroyit() {
        if (destroyed) {
            GameObject d = Instantiate(destroyed);
            d.transform.parent = transform.parent;
            d.transform.position = transform.position;
            d.transform.rotation = transform.rotation;
            d.transform.localScale = transform.localScale;
            Destroy(gameObject);
        } else {
            Rigidbody r;
            r = gameObject.AddComponent<Rigidbody>();
            r.mass = mass;
            Destroy(gameObject, 6);
            // Removing the component now keeps a second Destroyit call from adding another
            // rigidbody during those 6 seconds.
            Destroy(this);
        }
    }
}
