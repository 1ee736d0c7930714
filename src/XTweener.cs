using UnityEngine;

/// <summary>
/// Moves the transform between two local positions over duration, in unscaled time so menus move
/// while the game is paused.
/// </summary>
public class XTweener : MonoBehaviour {
    public Vector3 from;
    public Vector3 to;
    public float duration = 0.5f;
    public bool resetAndPlayOnEnable = true;
    bool forward = true;
    float t;

    void OnEnable() {
        if (resetAndPlayOnEnable) {
            PlayForward();
            Start();
        }
    }

    public void PlayForward() {
        forward = true;
    }

    public void PlayReverse() {
        forward = false;
    }

    public void SetActive(bool val) {
        enabled = val;
    }

    /// <summary>
    /// Back to the start of the current direction.
    /// </summary>
    public void Start() {
        t = forward ? 0 : 1;
        transform.localPosition = Vector3.Lerp(from, to, t);
    }

    public void Update() {
        t = Mathf.Clamp01(t + (forward ? 1 : -1) * Time.unscaledDeltaTime / duration);
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}
