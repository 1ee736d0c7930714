// Stand-in for the Unity engine: animation, sound, meshes, materials, camera, GUI, log, saved
// preferences, layers, device input and attributes. Nothing is rendered or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public enum Space { World, Self }
    public enum HideFlags { None }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public struct AnimatorStateInfo { public int tagHash; }

    /// <summary>Parameters by name; no state machine, so no root motion.</summary>
    public class Animator : Behaviour {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public Vector3 velocity { get { return Vector3.zero; } }
        public Vector3 angularVelocity { get { return Vector3.zero; } }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true until something overwrites it. Unity's state machine consumes a
        /// trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        /// <summary>
        /// This always returns default info, so tagHash is 0 in every state. Unity reports the
        /// state that is actually playing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        /// <summary>
        /// This is a simple polynomial hash of the characters, not Unity's algorithm. Its numbers
        /// match only other hashes made by this method, never hashes taken from Unity.
        /// </summary>
        public static int StringToHash(string name) { return name.Aggregate(17, (h, c) => h * 31 + c); }
    }

    public class AnimationClip : Object {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState {
        public string name;
        public float speed = 1, time, length;
        internal bool playing;
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    /// <summary>
    /// Legacy clips: a playing state's time moves by its speed; at either end it stops and rewinds
    /// to the start, as the default Once wrap does.
    /// </summary>
    public class Animation : Behaviour {
        public AnimationClip clip;
        [NonSerialized] AnimationState state;

        /// <summary>The state of the clip of that name.</summary>
        public AnimationState this[string name] {
            get {
                state = state ?? new AnimationState { name = clip.name, length = clip.length };
                return name == state.name ? state : null;
            }
        }
        public bool isPlaying { get { return state != null && state.playing; } }
        public bool IsPlaying(string name) { return this[name]?.playing == true; }
        public bool Play() {
            this[clip.name].playing = true;
            return true;
        }
        internal void Step() {
            if (!isPlaying) return;
            state.time += state.speed * Time.deltaTime;
            if (state.time <= 0 || state.time >= state.length) {
                state.time = 0;
                state.playing = false;
            }
        }
    }

    public class AudioClip : Object {
        public float length;
        public int samples;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { objname = name, samples = lengthSamples, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1, volume = 1, minDistance = 1;
        public int timeSamples;
        public bool ignoreListenerPause;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, and timeSamples never moves. In Unity, a source that is
        /// not looping stops by itself at the end of its clip.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener {
        public static bool pause;
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Mesh : Object {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public void MarkDynamic() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component {
        public Mesh mesh = new Mesh();
    }

    public class MeshRenderer : Component {
        public Material[] materials = new Material[0];
    }

    public class Material : Object {
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out var c) ? c : Color.white; }
    }

    public class Texture : Object {
        public int width, height;
    }
    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { }

    public class Camera : Behaviour {
        public float fieldOfView = 60;
        /// <summary>
        /// A Camera counts here even when it is disabled, as long as its object is active. Unity's
        /// main considers only enabled cameras.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
        /// <summary>A pinhole projection: pixels from the bottom left, z the depth in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p) {
            var local = transform.InverseTransformPoint(p);
            float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * local.z;
            return new Vector3((0.5f + local.x / (half * 2 * Screen.width / Screen.height)) * Screen.width,
                (0.5f + local.y / (half * 2)) * Screen.height, local.z);
        }
    }

    public static class Screen {
        public static int width = 1280, height = 720;
    }

    public static class GUI {
        public static void DrawTexture(Rect position, Texture image) { Host.drawn.Add((position, image)); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Saved preferences, kept in memory.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void Save() { }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Resources {
        public static Object[] FindObjectsOfTypeAll(Type type) {
            // This returns only components of objects the host holds. Unity's FindObjectsOfTypeAll
            // also returns GameObjects and assets, so asking for GameObject here gives an empty
            // array.
            return Host.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();
        }
    }

    public static class LayerMask {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string layerName) {
            int i = Array.IndexOf(builtin, layerName);
            return i >= 0 ? i : Array.IndexOf(Host.layers, layerName);
        }
    }

    public static class Input {
        /// <summary>The device's acceleration in g; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }
    }
}
