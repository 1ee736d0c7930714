/*
 * Dents the meshes on collision and tracks a damage budget in can. Start caches each mesh's
 * starting vertices for Repair. OnCollisionEnter turns each contact into a force from 0 to 1, and
 * OnMeshForce pushes nearby vertices by that force. When can drops below zero, the Game screen is
 * hidden and GameOver is shown.
 */
using UnityEngine;

/// <summary>
/// Bu script aracı eğen fonksiyonları içerir.
/// Bu scripti aracınıza ekleyin.
/// </summary>
public class CarDamage : MonoBehaviour {

    public float maxDamage = 1f;

    public float maxCollPower = 30f;

    public float dirManipulator;

    public float destroyRange = 0.6f;

    public float Defense = 2000f;

    float sqrDestRange;


    public MeshFilter[] meshes;


    Vector3[][] vertices;
    public float can;


    public void Start() {
        // The squared range lets the vertex loop compare sqrMagnitude without square roots.
        sqrDestRange = destroyRange * destroyRange;

        // With no meshes assigned, the object's own MeshFilter is deformed.
        if (meshes.Length == 0) {
            meshes = new MeshFilter[1];
            meshes[0] = GetComponent<MeshFilter>();
        }

        vertices = new Vector3[meshes.Length][];

        for (int i = 0; i < meshes.Length; i++) {
            vertices[i] = meshes[i].mesh.vertices;
            meshes[i].mesh.MarkDynamic();
        }
    }

    public void OnCollisionEnter(Collision coll) {
        if (coll.contacts.Length > 0) {
            for (int i = 0; i < coll.contacts.Length; i++) {
                Vector3 CollisionPoint = coll.contacts[i].point;
                Vector3 colVec = coll.relativeVelocity;

               // The full relative speed is subtracted once per contact point. For example, a
               // 20-speed hit with 3 contacts removes 60 from can.
               can-=coll.relativeVelocity.magnitude;
                if (can < 0) {
                    NavigationManager.Get("Game").gameObject.SetActive(false);
                    NavigationManager.Get("GameOver").gameObject.SetActive(true);
                }
                Vector3 direction = transform.position - CollisionPoint;

                // The impact is the relative speed scaled by the cosine between the contact normal
                // and the direction from the contact to the car's centre. Dividing by maxCollPower
                // and clamping maps it to 0..1, so speed 15 head-on with maxCollPower 30 gives
                // 0.5.
                float print = colVec.magnitude * Vector3.Dot(coll.contacts[i].normal, direction.normalized);
                OnMeshForce(CollisionPoint, Mathf.Clamp01(print / maxCollPower), coll.contacts[i].normal);

            }
        }
    }


    public void OnMeshForce(Vector3 originPos, float force, Vector3 normal) {
        force = Mathf.Clamp01(force);
        for (int i = 0; i < meshes.Length; i++) {
            Vector3[] vertexDef = meshes[i].mesh.vertices;
            for (int y = 0; y < vertexDef.Length; y++) {
                Vector3 modula = Vector3.Scale(vertexDef[y], transform.localScale);
                Vector3 world = meshes[i].transform.position + meshes[i].transform.rotation * modula;
                Vector3 direction = world - originPos;

                Vector3 direction2 = transform.position - world;
                direction2.y = 0;
                if (direction.sqrMagnitude < sqrDestRange) {
                    // Falloff uses the squared distance ratio. A vertex at half of destroyRange
                    // has ratio 0.25 and gets 0.75 of force times maxDamage.
                    float distanceModula = Mathf.Clamp01(direction.sqrMagnitude / sqrDestRange);
                    float printForce = force * (1f - distanceModula) * maxDamage;
                    // dirManipulator blends the push from straight away from the impact (0) toward
                    // a horizontal push at the car's centre (1).
                    Vector3 add = Vector3.Slerp(direction, direction2, dirManipulator).normalized * printForce;
                    // The world-space offset is rotated back into local space before it is added
                    // to the local vertex.
                    vertexDef[y] += Quaternion.Inverse(transform.rotation) * add;

                }
            }
            meshes[i].mesh.vertices = vertexDef;
            meshes[i].mesh.RecalculateBounds();
        }
    }
    /// <summary>
    /// Restores the vertices cached in Start. Bounds are not recalculated here.
    /// </summary>
    public void Repair() {
        for (int i = 0; i < meshes.Length; i++)
            meshes[i].mesh.vertices = vertices[i];
    }
}
