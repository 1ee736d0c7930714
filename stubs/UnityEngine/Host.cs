// Stand-in for the Unity engine: the host's loop that a real player would run. Stand-in only: it
// wakes components, sends messages by name, runs coroutines, copies objects and loads scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public static class Host {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static int pendingScene = -1;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The project's own layer names, as its settings would name them (index = layer).</summary>
        public static readonly string[] layers = new string[32];
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<(Rect position, Texture texture)> drawn = new List<(Rect, Texture)>();

        /// <summary>A prefab: an object outside the scene whose components get no messages.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

        internal static Component Create(Type type, GameObject go) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            foreach (var f in Serialized(type)) {
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            return c;
        }

        static IEnumerable<FieldInfo> Serialized(Type type) {
            for (var t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Host).Assembly))
                        yield return f;
        }

        internal static void Wake(Component c) {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.on && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject go, bool now) {
            foreach (var g in Chain(go).ToList())
                foreach (var c in g.components.ToList()) {
                    if (now) { Wake(c); continue; }
                    if (c is Behaviour b && b.awoken && b.on) Send(b, "OnDisable");
                    coroutines.RemoveAll(r => r.owner == c);
                }
        }

        static IEnumerable<GameObject> Chain(GameObject go) {
            yield return go;
            foreach (var t in go.transform.children.ToList())
                if (t.gameObject.active) foreach (var g in Chain(t.gameObject)) yield return g;
        }

        internal static MethodInfo Method(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component c, string name, object value = null) {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }

        static void Each(string message) {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.isActiveAndEnabled) Send(b, message);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt = 0.02f) {
            float before = Time.time;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            // No Start for a behaviour that it or its object destroyed with no delay before this frame.
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.isActiveAndEnabled && !b.started && !destroys.Any(d => d.time <= before && (d.obj == b || d.obj == b.gameObject))) { b.started = true; Send(b, "Start"); }
            // Fixed steps are not capped here, so a long dt runs as many FixedUpdate passes as
            // fit, unlike Unity, which limits a frame's catch-up with Time.maximumDeltaTime.
            while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                // Rigidbodies are only stepped and no collision or trigger messages are sent,
                // unlike Unity's physics, which sends OnTriggerEnter and OnCollisionEnter itself.
                foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt * Time.timeScale;
            }
            Each("Update");
            RunCoroutines(false);
            foreach (var a in Object.FindObjectsOfType<Animation>()) a.Step();
            foreach (var a in Object.FindObjectsOfType<Animator>()) a.gameObject.SendMessage("OnAnimatorMove");
            Each("LateUpdate");
            drawn.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event,
            // with at least a layout and a repaint pass in each frame.
            Each("OnGUI");
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) LoadScene();
            Time.frameCount++;
        }

        /// <summary>Runs frames of dt seconds until the given seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f) {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        /// <summary>Clears the scene and time for a fresh start.</summary>
        public static void Reset() {
            foreach (var g in objects) {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = -1;
            SceneManager.active = new Scene { buildIndex = 0 };
            Time.time = Time.deltaTime = fixedTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            AudioListener.pause = false;
            Input.acceleration = Vector3.zero;
        }

        static void RunCoroutines(bool endOfFrame) {
            foreach (var c in coroutines.ToList()) {
                if (c.done || c.endOfFrame != endOfFrame || c.frame > Time.frameCount || c.until > Time.time) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void DestroyNow(Object obj) {
            if (!obj) return;
            if (obj is GameObject go) {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            } else if (obj is Component c) {
                if (c is Behaviour b && b.awoken) {
                    if (b.isActiveAndEnabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            } else obj.destroyed = true;
        }

        static void LoadScene() {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep && !g.prefab).ToList()) DestroyNow(g);
            SceneManager.active = new Scene { buildIndex = pendingScene };
            pendingScene = -1;
            SceneManager.Loaded();
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "OnLevelWasLoaded", SceneManager.active.buildIndex);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, null, map);
            copy.objname = source.objname + "(Clone)";
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
            foreach (var pair in map.ToList()) {
                if (!(pair.Key is Component from) || from is Transform) continue;
                foreach (var f in Serialized(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                if (from is Behaviour b) ((Behaviour)pair.Value).on = b.on;
            }
            if (copy.activeInHierarchy) Activate(copy, true);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            var go = new GameObject(source.objname) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            var t = go.transform;
            t.parentT = parent;
            parent?.children.Add(t);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform))) map[c] = Create(c.GetType(), go);
            foreach (var child in source.transform.children) Copy(child.gameObject, t, map);
            go.active = source.active;
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (value is Array a) {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var type = value?.GetType();
            if (type != null && type.IsValueType && type.IsSerializable && !type.IsPrimitive && !type.IsEnum && type.Assembly != typeof(Host).Assembly) {
                foreach (var f in type.GetFields(Declared)) f.SetValue(value, Remap(f.GetValue(value), map));
            }
            return value;
        }
    }
}
