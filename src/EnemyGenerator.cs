using UnityEngine;

/// <summary>
/// Keeps up to maxcount enemy planes alive around itself; each plane lowers the count when it is
/// destroyed.
/// </summary>
public class EnemyGenerator : MonoBehaviour {
    public static int enemycount;
    public GameObject plane;
    public int maxcount = 5;
    public float radius = 500f;

    void Update() {
        while (enemycount < maxcount) {
            Vector3 pos = transform.position + Random.insideUnitSphere * radius;
            pos.y = transform.position.y;
            Instantiate(plane, pos, Quaternion.identity);
            enemycount++;
        }
    }
}
