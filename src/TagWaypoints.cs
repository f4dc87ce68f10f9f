using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads a track's waypoints from the node that holds them.
/// </summary>
public static class TagWaypoints {

	/// <summary>
	/// The WaypointTrigger components of the node's children, in child order.
	/// </summary>
	public static WaypointTrigger[] getWaypoints(GameObject node) {
		List<WaypointTrigger> waypoints = new List<WaypointTrigger>();
		foreach(Transform child in node.transform) {
			WaypointTrigger waypoint = child.GetComponent<WaypointTrigger>();
			if(waypoint != null) {
				waypoints.Add(waypoint);
			}
		}
		return waypoints.ToArray();
	}
}
