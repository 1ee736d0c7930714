using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the wing animations on a vehicle, either through Animator "open" flags or through legacy
/// Animation clips played forward or backward.
/// </summary>
public class KanatController : MonoBehaviour {
    UnityEngine.Animator[] anim;
    Animation[] anims;
    public bool legacy;
    public float[] times;
    Coroutine closing;
    bool wingsopen;
    void Awake() {
        RegisterEvents();
    }

    public void RegisterEvents() {
        GameGUI.RegisterPAdd("setwings", setwings);
    }

    void OnLevelWasLoaded(int level) {
        RegisterEvents();
    }

    /// <summary>
    /// Every legacy clip starts at its beginning playing in reverse, so it stays at the folded pose
    /// until setwings sets a positive speed.
    /// </summary>
    void Start() {
        anim = GetComponentsInChildren<Animator>();
        anims = GetComponentsInChildren<Animation>();
        foreach(Animation ani in anims) {
            ani[ani.clip.name].normalizedTime = 0;
            ani[ani.clip.name].speed = -1;
            ani.Play();
        }
    }

    /// <summary>
    /// Only the Animator flags change here; legacy Animation clips are left as they are.
    /// </summary>
    public void OpenWings(object[] o) {
        foreach (var a in anim) {
            a.SetBool("open", true);
        }
        if (!legacy) {
            transform.GetComponentInParent<Aircraft>().EnableAircraft();
        }
    }

    public void CloseWings(object o) {
        foreach (var a in anim) {
            a.SetBool("open", false);
        }
        foreach (Animation animasyon in anims) {
            animasyon[animasyon.clip.name].speed = -1;
            if (!animasyon.IsPlaying(animasyon.clip.name)) {
                animasyon.Play();
                animasyon[animasyon.clip.name].normalizedTime = 1;
            }
        }
        if (!legacy) {
            transform.GetComponentInParent<Aircraft>().DisableAirCraft();
        }
    }

    /// <summary>
    /// Runs the remaining clips forward once the first clip has finished opening. It stops early if
    /// the wings were closed meanwhile, because wingsopen then reads false.
    /// </summary>
    IEnumerator acsonra(float sec) {
        yield return new WaitForSeconds(sec);
        if (!wingsopen) yield break;
        for (var i = 1; i < anims.Length; i++) {
            var a = anims[i];
            a[a.clip.name].speed = 1;
            if (!a.IsPlaying(a.clip.name)) {
                a.Play();
            }
        }
    }

    /// <summary>
    /// Reverses the first clip after the others have folded back. It does nothing if the wings were
    /// reopened before the wait ended.
    /// </summary>
    IEnumerator acsonra2(float sec) {
        yield return new WaitForSeconds(sec);
        if (wingsopen) yield break;
        var a = anims[0];
        a[a.clip.name].speed = -1;
        if (!a.IsPlaying(a.clip.name)) {
            a.Play();
            a[a.clip.name].normalizedTime = 1;
        }

    }

    /// <summary>
    /// b[0] must be a bool: true opens the wings, false closes them. The wait passed to each
    /// coroutine is the time the clip in play needs to reach its end: its length minus its current
    /// time forward, its current time in reverse, and its whole length when it starts from the end.
    /// </summary>
    public void setwings(object[] b) {
        bool c = (bool)b[0];
        wingsopen = c;
        foreach (var a in anim) {
            a.SetBool("open", c);
        }
        // A set of exactly three clips is played in two stages: clip 0 first, then clips 1 and 2.
        if (anims.Length == 3) {
            var asil = anims[0];
            if (c) {
                asil[asil.clip.name].speed = 1;
                if (!asil.IsPlaying(asil.clip.name) && !anims[1].isPlaying) {
                    asil.Play();
                }
                // For example, a 2 s clip that is 0.5 s along waits 1.5 s before the later clips
                // start.
                StartCoroutine(acsonra(asil[asil.clip.name].length - asil[asil.clip.name].time));
            } else {
                for (var i = 1; i < anims.Length; i++) {
                    var a = anims[i];
                    a[a.clip.name].speed = -1;              
                    // closing keeps only the last coroutine started by this loop.
                    closing = StartCoroutine(acsonra2(a.IsPlaying(a.clip.name) ? a[a.clip.name].time : a[a.clip.name].length));
                    if (!a.IsPlaying(a.clip.name) && !asil.isPlaying) {
                        a.Play();
                        // A clip that is not playing is started from its end, so that playing it
                        // in reverse folds it back.
                        a[a.clip.name].normalizedTime = 1;
                    }
                }
            }
        } else {
            foreach (Animation a in anims) {
                if (c) {
                    a[a.clip.name].speed = 1;               
                } else {
                    a[a.clip.name].speed = -1;                 
                }
                if (!a.IsPlaying(a.clip.name)) {
                    a.Play();
                    // When closing, the clip starts from its end so that reverse playback has
                    // something to play.
                    if(!c) a[a.clip.name].normalizedTime = 1;
                }
            }
            if (!legacy) {
                if (c) {
                    transform.GetComponentInParent<Aircraft>().EnableAircraft();
                } else {
                    transform.GetComponentInParent<Aircraft>().DisableAirCraft();
                }
            }
        }
    }
}
