using UnityEngine;

/// <summary>
/// A route of points.
/// </summary>
public class Waypoints : MonoBehaviour {
    public Vector3[] waypoints;

    public Vector3 GetWay(int i) {
        return waypoints[i];
    }

    /// <summary>
    /// True once i is past the last point, so the route is done.
    /// </summary>
    public bool CheckIndex(int i) {
        return i >= waypoints.Length;
    }
}
