// Stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        internal string objname = "";
        internal bool destroyed;
        public HideFlags hideFlags;

        public string name {
            get { return this is Component c ? c.gameObject.objname : objname; }
            set { if (this is Component c) c.gameObject.objname = value; else objname = value; }
        }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// This gives the bare name. Unity's ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0) { if (obj) Host.destroys.Add((obj, Time.time + t)); }
        /// <summary>
        /// This marks the root of whatever hierarchy holds the object, even when the object is a
        /// child. Unity applies DontDestroyOnLoad only to root objects and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { ((obj as GameObject) ?? ((Component)obj).gameObject).transform.root.gameObject.keep = true; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Host.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) {
            objname = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return !destroyed && active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            var c = Host.Create(type, this);
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        }
        /// <summary>
        /// The walk goes from this object up to the root without checking activeInHierarchy, so
        /// components on inactive objects are returned. Unity's default call skips inactive
        /// objects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName, object value = null) {
            if (!activeInHierarchy) return;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Host.Send(c, methodName, value);
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component {
        internal bool on = true, awoken, started;
        public bool enabled {
            get { return on; }
            set {
                if (on == value) return;
                on = value;
                if (awoken && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return on && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool endOfFrame, done;

        internal void Step() {
            if (!routine.MoveNext()) { done = true; return; }
            frame = Time.frameCount + 1;
            endOfFrame = routine.Current is WaitForEndOfFrame;
            if (endOfFrame) frame = Time.frameCount;
            until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentT; }
            // The setter keeps world position and rotation by rewriting the local values, but it
            // leaves localScale unchanged, so world scale follows the new parent. Unity's parent
            // setter adjusts localScale as well, to keep world scale.
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform Find(string path) {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) {
            p = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentT == null ? p : parentT.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }
        public Vector3 TransformVector(Vector3 v) {
            v = localRotation * Vector3.Scale(localScale, v);
            return parentT == null ? v : parentT.TransformVector(v);
        }
        public Vector3 InverseTransformVector(Vector3 v) {
            if (parentT != null) v = parentT.InverseTransformVector(v);
            return Vector3.Divide(Quaternion.Inverse(localRotation) * v, localScale);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 v, Space relativeTo = Space.Self) {
            position += relativeTo == Space.Self ? TransformDirection(v) : v;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
            var q = Quaternion.AngleAxis(angle, axis);
            rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
        }
    }
}
