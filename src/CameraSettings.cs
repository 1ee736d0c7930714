/*
 * Lists camera pose points: AutoSet runs from the inspector context menu and refills FixedPoints
 * from the CameraPoses child, in child order.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour {

	public Transform[] FixedPoints;

	[ContextMenu("Set points")]
	public void AutoSet(){
		Transform poses = transform.Find ("CameraPoses");
		if (poses) {
			FixedPoints = new Transform[poses.childCount];
			for (int i = 0; i < FixedPoints.Length; i++) {
				FixedPoints[i] = poses.GetChild(i);
			}
		}
	}
}
