// Stand-in for the Unity engine: physics without contacts. Rigidbodies integrate their forces
// after each fixed step; rays and boxes test the box colliders' axis-aligned bounds. Collisions
// and triggers are delivered by the host with SendMessage, as the physics engine would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public enum ForceMode { Force, Acceleration, Impulse }
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Collider : Component {
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max) { Bounds(transform.TransformPoint, center, size, out min, out max); }

        /// <summary>The axis-aligned bounds of a box placed in the world by toWorld.</summary>
        internal static void Bounds(Func<Vector3, Vector3> toWorld, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max) {
            min = Vector3.one * float.MaxValue;
            max = -min;
            for (int i = 0; i < 8; i++) {
                var corner = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
                var p = toWorld(center + Vector3.Scale(corner, size));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class WheelCollider : Collider {
        public float motorTorque, brakeTorque, steerAngle, rpm;
        /// <summary>
        /// Gives the collider's own transform, unlike Unity, which places the wheel at its
        /// simulated suspension contact; the torque and steer fields move nothing here.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public class Rigidbody : Component {
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public RigidbodyConstraints constraints;
        [NonSerialized] Vector3 force, torque;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
            if (mode == ForceMode.Force) force += f;
            else if (mode == ForceMode.Acceleration) force += f * mass;
            else velocity += f / mass;
        }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) {
            if (mode == ForceMode.Force) torque += t;
            else if (mode == ForceMode.Acceleration) torque += t * mass;
            else angularVelocity += t / mass;
        }
        public void AddForceAtPosition(Vector3 f, Vector3 at, ForceMode mode = ForceMode.Force) {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(at - transform.TransformPoint(centerOfMass), f), mode);
        }

        /// <summary>One fixed step: forces into velocity, velocity into pose. Inertia is taken as the mass.</summary>
        internal void Step(float dt) {
            if (constraints == RigidbodyConstraints.FreezeAll) {
                velocity = angularVelocity = force = torque = Vector3.zero;
                return;
            }
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += torque / mass * dt;
            velocity *= 1 / (1 + drag * dt);
            angularVelocity *= 1 / (1 + angularDrag * dt);
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public struct ContactPoint {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision {
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
        public GameObject gameObject;
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Only enabled box colliders take part, whereas Unity's queries also find other collider
        /// types such as spheres, capsules and meshes.
        /// </summary>
        static IEnumerable<BoxCollider> Boxes(int layerMask) {
            return Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && (layerMask & 1 << b.gameObject.layer) != 0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            var d = direction.normalized;
            foreach (var box in Boxes(layerMask)) {
                box.Bounds(out var min, out var max);
                // As near starts at 0, a ray starting inside a box hits it at distance 0, unlike
                // Unity, which does not detect colliders containing the ray's origin.
                float near = 0, far = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3 && near <= far; i++) {
                    if (Math.Abs(dir[i]) < 1e-8f) {
                        if (o[i] < lo[i] || o[i] > hi[i]) near = far + 1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = box };
            }
            return hitInfo.collider;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1) {
            // The query box and each collider are compared by axis-aligned bounds, so rotated
            // boxes can overlap here where Unity's exact test finds none.
            BoxCollider.Bounds(p => center + orientation * p, Vector3.zero, halfExtents * 2, out var amin, out var amax);
            return Boxes(layerMask).Where(b => {
                b.Bounds(out var min, out var max);
                return min.x <= amax.x && max.x >= amin.x && min.y <= amax.y && max.y >= amin.y && min.z <= amax.z && max.z >= amin.z;
            }).ToArray();
        }

        /// <summary>No contacts are simulated, so there is nothing to ignore.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }
}
