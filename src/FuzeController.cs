/*
 * Fires the child Weapons one after another on the firefuze GUI event. While no target is held,
 * FixedUpdate casts a ray up to 800 units forward on the Bot layer, and a hit becomes the target
 * for every weapon. OnGUI draws a lock marker over the target, sized by distance. It drops the
 * target once the target is behind the shooter or off screen.
 */
using UnityEngine;
using System.Collections;

public class FuzeController : MonoBehaviour {
    Weapon[] weapones;
    int currfuze=0;
    public Texture lockedTexture;

	void Awake () {
        weapones = gameObject.GetComponentsInChildren<Weapon>();
        GameGUI.RegisterP("firefuze",Fire);
        layermask = 1 << LayerMask.NameToLayer("Bot");
    }

    Transform _target;
    /// <summary>
    /// Only a non-null target is passed on, so clearing it leaves the weapons aiming at the last
    /// one.
    /// </summary>
    Transform target {
        get { 
            return _target; 
        }
        set {
            _target = value;
            foreach (var v in weapones) {
                if (v&&_target) {
                    v.target = _target.gameObject;
                }
            }
        }
    }
    RaycastHit hit;
    int layermask;
    void FixedUpdate() {
        if (!target) {
            
            if (Physics.Raycast(transform.position, transform.forward, out hit, 800, layermask)) {
                target = hit.transform;
            }
        }
    }
    void OnGUI() {
        if (target && lockedTexture) {
            if (Vector3.Dot(transform.forward,target.transform.position-transform.position)>0)
            {
                var gpos = Camera.main.WorldToScreenPoint(target.transform.position);
                Rect v = new Rect(0, 0, Screen.width, Screen.height);
                if (v.Contains(gpos))
                {
                    float maxdist=1000;
                    float s = Vector3.Distance(transform.position, target.transform.position);
                    if (s > maxdist) s = maxdist;
                    // The marker scale falls from 0.55 at distance 0 to 0.1 at 1000 or more. For
                    // example, 500 units gives 0.25 × 0.9 + 0.1 = 0.325.
                    float o = (maxdist-s) / (maxdist*2)*0.9f + 0.1f;
                    // Screen points count y from the bottom and GUI rects from the top, so y is
                    // flipped and the marker is centred on the target.
                    GUI.DrawTexture(new Rect(gpos.x - lockedTexture.width * o / 2, Screen.height - gpos.y - lockedTexture.height * o / 2, lockedTexture.width * o, lockedTexture.height * o), lockedTexture);
                }
                else {
                    target = null;
                }
            } else {
                target = null;
            }
        }
    }

    /// <summary>
    /// Fires the next weapon and moves the index on, wrapping to 0 past the end. A destroyed weapon
    /// makes it rebuild the list and try again. An empty list fires nothing.
    /// </summary>
    public void Fire(object[] o) {
        while (true) {
            if (weapones.Length == 0) return;

            if (weapones.Length <= currfuze) {
                currfuze = 0;
            }
            if (weapones[currfuze] == null) {
                weapones = gameObject.GetComponentsInChildren<Weapon>();
                continue;
            }
            weapones[currfuze].Fire();
            currfuze++;
            return;
        }
    }
    IEnumerator CheckTarget()
    {
        yield return new WaitForSeconds(0.3f);
        foreach (var v in weapones)
        {
           
        }
        StartCoroutine(CheckTarget());

    }
}
