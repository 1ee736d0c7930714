/*
 * Forwards a sound name to AssetManager.playSound so that it plays at this object's current
 * position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AnimSound : MonoBehaviour
{
    [Serializable]
    public struct Clips
    {
        public string name;
        public AudioClip clip;
    }

    public Clips[] clips;

    public void playaudio(string audio)
    {
        AssetManager.playSound(audio, transform.position, false);
    }
}
