/*
 * Measures distance in the ground plane, ignoring the y difference.
 */
using UnityEngine;

public class Vector2Opti {

	public static float Distance (Vector3 a, Vector3 b) {
		return Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));
	}
}
