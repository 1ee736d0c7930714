using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Virtual axes and buttons, fed by tilt and on-screen controls.
/// </summary>
public static class CrossInput {
    static Dictionary<string, float> axes = new Dictionary<string, float>();
    static Dictionary<string, int> buttons = new Dictionary<string, int>();

    public static float horizontal {
        get { return GetAxis("Horizontal"); }
    }
    public static float vertical {
        get { return GetAxis("Vertical"); }
    }

    public static void SetAxis(string name, float value) {
        axes[name] = value;
    }

    public static float GetAxis(string name) {
        float v;
        axes.TryGetValue(name, out v);
        return v;
    }

    /// <summary>
    /// A button held down remembers the frame it went down in.
    /// </summary>
    public static void SetButtonDown(string name) {
        buttons[name] = Time.frameCount;
    }

    public static void SetButtonUp(string name) {
        buttons.Remove(name);
    }

    public static bool GetButton(string name) {
        return buttons.ContainsKey(name);
    }

    public static bool GetButtonDown(string name) {
        int frame;
        return buttons.TryGetValue(name, out frame) && frame == Time.frameCount;
    }
}
