/*
 * Every half second, kills each Hitable whose collider lies on layer 11 inside a 3×3×10 box
 * centred 5 units ahead.
 */
using UnityEngine;
using System.Collections;

public class CheckFire : MonoBehaviour {
    Vector3 size=new Vector3(3,3,10);
    int zombiemask = 1<<11;
	void Start () {
        StartCoroutine(CheckCollisions());
	}

	void Update () {
	
	}

    IEnumerator CheckCollisions() {
        // OverlapBox takes half extents, so size*0.5 gives 1.5, 1.5 and 5.
        var cols = Physics.OverlapBox(transform.position+transform.forward*5,size*0.5f,transform.rotation,zombiemask);
        foreach (var col in cols) {
            if (col.GetComponentInParent<Hitable>()) {
                col.GetComponentInParent<Hitable>().OnDead();
            }
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CheckCollisions());
    }
}
