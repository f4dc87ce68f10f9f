using UnityEngine;

public static class TransformExtensions {

	/// <summary>
	/// The transform nearest to the point, and its distance; null and 0 for an empty array.
	/// </summary>
	public static Transform GetClosestObject(this Transform[] objects, Vector3 point, out float minDistance) {
		Transform closest = null;
		minDistance = 0;
		foreach(Transform t in objects) {
			float distance = Vector3.Distance(t.position, point);
			if(closest == null || distance < minDistance) {
				closest = t;
				minDistance = distance;
			}
		}
		return closest;
	}
}
