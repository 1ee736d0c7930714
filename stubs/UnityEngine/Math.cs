// Stand-in for the Unity engine: values and maths, with Unity's conventions (left-handed axes,
// degrees, Euler angles applied Z, then X, then Y).
using System;
using System.Linq;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return $"({x:F2}, {y:F2})"; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
        public static Vector3 Project(Vector3 v, Vector3 n) {
            float d = Dot(n, n);
            return d < 1e-10f ? zero : n * (Dot(v, n) / d);
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            float ma = a.magnitude, mb = b.magnitude;
            if (ma < 1e-5f || mb < 1e-5f) return Lerp(a, b, t);
            var axis = Cross(a, b);
            float angle = (float)Math.Acos(Mathf.Clamp(Dot(a, b) / (ma * mb), -1, 1)) * Mathf.Rad2Deg;
            var dir = axis.sqrMagnitude < 1e-10f ? Lerp(a / ma, b / mb, t).normalized : Quaternion.AngleAxis(angle * t, axis) * (a / ma);
            return dir * Mathf.Lerp(ma, mb, t);
        }
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed = float.PositiveInfinity) {
            float vx = currentVelocity.x, vy = currentVelocity.y, vz = currentVelocity.z;
            var change = current - target;
            if (change.magnitude > maxSpeed * smoothTime) target = current - change.normalized * maxSpeed * smoothTime;
            // Unity's Vector3.SmoothDamp checks for overshoot once, on the whole vector, against
            // the original target. This stub runs the float version on each axis instead. So each
            // axis snaps and zeroes its own velocity on its own, and it does so against the target
            // already clamped by maxSpeed.
            var r = new Vector3(Mathf.SmoothDamp(current.x, target.x, ref vx, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref vy, smoothTime), Mathf.SmoothDamp(current.z, target.z, ref vz, smoothTime));
            currentVelocity = new Vector3(vx, vy, vz);
            return r;
        }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            if (axis.sqrMagnitude < 1e-10f) return identity;
            var n = axis.normalized;
            float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }
        public static Quaternion Euler(float x, float y, float z) {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

        public Vector3 eulerAngles {
            get {
                float sx = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
                float ex = (float)Math.Asin(sx), ey, ez;
                if (Math.Abs(sx) < 0.9999f) {
                    ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                } else {
                    ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                    ez = 0;
                }
                return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
            }
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
            var a = from.normalized;
            var b = to.normalized;
            float d = Vector3.Dot(a, b);
            if (d < -0.99999f) {
                var axis = Vector3.Cross(Vector3.right, a);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
                return AngleAxis(180, axis);
            }
            var c = Vector3.Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1 + d));
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
            var f = forward.normalized;
            if (f.sqrMagnitude < 1e-10f) return identity;
            var r = Vector3.Cross(upwards, f).normalized;
            if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
            var u = Vector3.Cross(f, r);
            float m00 = r.x, m11 = u.y, m22 = f.z, tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0) {
                float s = (float)Math.Sqrt(tr + 1) * 2;
                q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            } else if (m00 > m11 && m00 > m22) {
                float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
                q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            } else if (m11 > m22) {
                float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
                q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            } else {
                float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
                q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
            }
            return Normalize(q);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return Normalize(new Quaternion(a.x + (b.x * sign - a.x) * t, a.y + (b.y * sign - a.y) * t,
                a.z + (b.z * sign - a.z) * t, a.w + (b.w * sign - a.w) * t));
        }

        static Quaternion Normalize(Quaternion q) {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-10f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
        /// <summary>
        /// This prints the Euler angles. Unity's Quaternion.ToString prints the four components x,
        /// y, z and w.
        /// </summary>
        public override string ToString() { return eulerAngles.ToString(); }
    }

    public struct Matrix4x4 {
        float[] m;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
            var r = new Matrix4x4 { m = new float[16] };
            Vector3[] axes = { q * Vector3.right * s.x, q * Vector3.up * s.y, q * Vector3.forward * s.z, pos };
            for (int c = 0; c < 4; c++) {
                r.m[c] = axes[c].x;
                r.m[4 + c] = axes[c].y;
                r.m[8 + c] = axes[c].z;
            }
            r.m[15] = 1;
            return r;
        }

        public Matrix4x4 inverse {
            get {
                var a = (m ?? new float[16]).ToArray();
                var inv = new float[16];
                for (int i = 0; i < 4; i++) inv[i * 5] = 1;
                for (int col = 0; col < 4; col++) {
                    int pivot = Enumerable.Range(col, 4 - col).OrderByDescending(r => Math.Abs(a[r * 4 + col])).First();
                    if (Math.Abs(a[pivot * 4 + col]) < 1e-12f) return new Matrix4x4 { m = new float[16] };
                    for (int k = 0; k < 4; k++) {
                        (a[col * 4 + k], a[pivot * 4 + k]) = (a[pivot * 4 + k], a[col * 4 + k]);
                        (inv[col * 4 + k], inv[pivot * 4 + k]) = (inv[pivot * 4 + k], inv[col * 4 + k]);
                    }
                    float p = a[col * 4 + col];
                    for (int k = 0; k < 4; k++) { a[col * 4 + k] /= p; inv[col * 4 + k] /= p; }
                    for (int r = 0; r < 4; r++) {
                        if (r == col) continue;
                        float f = a[r * 4 + col];
                        for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[col * 4 + k]; inv[r * 4 + k] -= f * inv[col * 4 + k]; }
                    }
                }
                return new Matrix4x4 { m = inv };
            }
        }

        public Vector3 MultiplyVector(Vector3 v) {
            if (m == null) return Vector3.zero;
            return new Vector3(m[0] * v.x + m[1] * v.y + m[2] * v.z, m[4] * v.x + m[5] * v.y + m[6] * v.z, m[8] * v.x + m[9] * v.y + m[10] * v.z);
        }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sign(float f) { return f >= 0 ? 1 : -1; }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
        public static float LerpAngle(float a, float b, float t) {
            float d = Repeat(b - a, 360);
            return a + (d > 180 ? d - 360 : d) * Clamp01(t);
        }
        /// <summary>A critically damped spring toward the target, reaching it in about smoothTime.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
            float dt = Time.deltaTime;
            if (dt <= 0) return current;
            float omega = 2 / Math.Max(0.0001f, smoothTime), x = omega * dt;
            float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (currentVelocity + omega * change) * dt;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            if ((target - current > 0) == (result > target)) {
                result = target;
                currentVelocity = 0;
            }
            return result;
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
        public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>
        /// NextDouble never returns 1, so value lies in [0, 1), and the float Range below never
        /// returns max. In Unity, both value and the float Range include both ends.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1 / 3.0); } }
        public static Vector3 onUnitSphere {
            get {
                float z = Range(-1f, 1f), phi = Range(0f, 2 * (float)Math.PI), s = (float)Math.Sqrt(1 - z * z);
                return new Vector3(s * (float)Math.Cos(phi), s * (float)Math.Sin(phi), z);
            }
        }
    }

    public struct Keyframe {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>Linear between keys, held flat outside them.</summary>
        public float Evaluate(float t) {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }
}
