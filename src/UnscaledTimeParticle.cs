/*
 * Stops the particle systems on this object and its active children when DisableEmit is called.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {
    public void DisableEmit() {
        foreach (var p in GetComponentsInChildren<ParticleSystem>()) {
            p.Stop();
        }
    }
}
