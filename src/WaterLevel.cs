using UnityEngine;

/// <summary>
/// The water surface's height, taken from the water object.
/// </summary>
public class WaterLevel : MonoBehaviour {
    public static float Level;

    void Awake() {
        Level = transform.position.y;
    }
}
