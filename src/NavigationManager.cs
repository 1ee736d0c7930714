/*
 * Keeps a static registry of NavigationObject screens by key and tracks the current one. Start
 * rebuilds the registry from every loaded NavigationObject, inactive ones included, and makes the
 * screen keyed "Main" current. SetActive shows a screen with its animation or fades it out.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigationManager : MonoBehaviour
{

    public static NavigationObject current;

    static Dictionary<string, NavigationObject> vals = new Dictionary<string, NavigationObject>();
    public static void Set(string key, NavigationObject obj)
    {
        if (key == null)
            return;

        // Both branches assign, so a later object with the same key replaces the earlier one; null
        // keys are ignored.
        if (!vals.ContainsKey(key))
        {
            vals[key] = obj;
        }
        else
        {
            vals[key] = obj;
        }
    }

    public static NavigationObject Get(string key)
    {
        if (vals.ContainsKey(key))
        {
            return vals[key];
        }
        return null;
    }

    public static void SetActive(string key, bool val)
    {
        var n = Get(key);
        if (n)
        {
            n.gameObject.SetActive(val);
            if (val)
                n.Animate();
            else
                n.Fade();
        }
    }

    bool init = false;


    public void Start()
    {
        vals.Clear();
        var baseObjs = Resources.FindObjectsOfTypeAll(typeof(NavigationObject));
        foreach (Object baseObject in baseObjs)
        {
            NavigationObject val = baseObject as NavigationObject;
            // Only objects with no hide flags set are registered.
            if (val.hideFlags == HideFlags.None)
            {
                Set(val.key, val);
            }
        }
        current = Get("Main");
        init = false;
    }
}
