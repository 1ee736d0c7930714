/*
 * A screen that fades in and out by playing its child tweeners forward or in reverse, then
 * deactivates itself once a fade has run for time seconds. With time 0 it switches instantly: Fade
 * deactivates at once, and Animate does nothing and leaves activation to the caller.
 */
using UnityEngine;
using System.Collections;
[ExecuteInEditMode]
public class NavigationObject : MonoBehaviour
{

    public string key;
    [HideInInspector]
    public NavigationObject previous;
    XTweener[] tweeners;
    public float time;

    bool canceldisable = false;

    void Awake()
    {
        tweeners = GetComponentsInChildren<XTweener>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Fade()
    {
        if (time == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        foreach (var i in tweeners)
        {
            if (i == null)
                continue;
            i.resetAndPlayOnEnable = false;
            i.PlayReverse();
            i.SetActive(true);
        }

        foreach (var i in GetComponentsInChildren<UnscaledTimeParticle>())
        {
            i.DisableEmit();
        }

        // If Animate runs before the delay ends, it sets canceldisable, so the pending coroutine
        // leaves the object active.
        canceldisable = false;
        StartCoroutine(disable());
    }

    public IEnumerator disable()
    {
        yield return new WaitForSeconds(time);
        if(!canceldisable)
            gameObject.SetActive(false);
    }

    public void Animate()
    {
        if (time == 0)
            return;

        canceldisable = true;
        // Awake runs only once the object has been active, so the tweeners may not be cached yet.
        if (tweeners == null)
        {
            tweeners = GetComponentsInChildren<XTweener>();
        }
        foreach (var i in tweeners)
        {
            if (i == null)
                continue;
            i.resetAndPlayOnEnable = false;
            i.PlayForward();
            i.SetActive(true);
            // Start and Update are called directly so the first tween frame applies at once.
            i.Start();
            i.Update();
        }
        gameObject.SetActive(true);
    }
}
