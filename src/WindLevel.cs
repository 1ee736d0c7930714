using UnityEngine;

/// <summary>
/// The wind of each 100 m band of height.
/// </summary>
public class WindLevel : MonoBehaviour {
    public Vector3[] levels;
}
