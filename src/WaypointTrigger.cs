using UnityEngine;

/// <summary>
/// A track checkpoint with a trigger collider; the track's waypoints are the children of one node,
/// in order around the lap, and the first of them is the start/finish line. A ship crossing it
/// gets its respawn point and track direction from it and its lap progress recorded.
/// </summary>
public class WaypointTrigger : MonoBehaviour {

	private WaypointTrigger[] waypoints;
	private int index;
	private float distanceFromStart;

	/// <summary>
	/// Finds its place on the lap and the distance to it from the start line along the waypoints.
	/// </summary>
	private void Start() {
		waypoints = TagWaypoints.getWaypoints(transform.parent.gameObject);
		index = System.Array.IndexOf(waypoints, this);
		for(int i = 1; i <= index; i++) {
			distanceFromStart += Vector3.Distance(waypoints[i - 1].transform.position, waypoints[i].transform.position);
		}
	}

	private void OnTriggerEnter(Collider other) {
		IShip ship = other.GetComponent<IShip>();
		if(ship == null && other.attachedRigidbody != null) {
			ship = other.attachedRigidbody.GetComponent<IShip>();
		}
		// Laps count only once the race has started.
		if(ship == null || ship.LapAttr == null || !ship.LapAttr.isEnabled()) {
			return;
		}
		LapAttribute lap = ship.LapAttr;
		lap.MaxWaypoints = waypoints.Length;
		ship.setRespawnPoint(transform.position);
		ship.setTrackDirection(waypoints[(index + 1) % waypoints.Length].transform.position - transform.position);
		// A ship that has finished still drives on, but its laps are done.
		if(lap.MetaAchieved) {
			return;
		}

		if(index == 0) {
			if(!lap.FirstLapPassed) {
				lap.FirstLapPassed = true;
				lap.CurrentWaypoint = 0;
				lap.DistanceFromStart = 0;
			} else if(lap.CurrentWaypoint == waypoints.Length - 1) {
				completeLap(ship, lap);
			}
		} else if(lap.FirstLapPassed && index == lap.CurrentWaypoint + 1) {
			// Waypoints count only in order, so a ship cannot cut the lap short.
			lap.CurrentWaypoint = index;
			lap.DistanceFromStart = distanceFromStart;
		}
	}

	/// <summary>
	/// The lap time is the race time less the laps already recorded; BestLapTime holds the index of
	/// the fastest lap. The last lap ends the ship's race, and the player's ends the race.
	/// </summary>
	private void completeLap(IShip ship, LapAttribute lap) {
		float recorded = 0;
		foreach(float time in lap.LapTimes) {
			recorded += time;
		}
		float lapTime = Time.timeSinceLevelLoad - Race.Instance.startTime - recorded;
		lap.LapTimes.Add(lapTime);
		int best = 0;
		for(int i = 1; i < lap.LapTimes.Count; i++) {
			if(lap.LapTimes[i] < lap.LapTimes[best]) {
				best = i;
			}
		}
		lap.BestLapTime = best;
		if(ship.HUD != null) {
			ship.HUD.setTime(lapTime);
		}
		lap.CurrentWaypoint = 0;
		lap.DistanceFromStart = 0;

		if(lap.getCurrentLap() >= lap.getMaxLap()) {
			lap.MetaAchieved = true;
			if(ship == Race.Instance.Player) {
				Race.Instance.raceTimer.isPlayerEndedRace = true;
				Race.Instance.endRace(ship);
			}
		} else {
			lap.setCurrentLap(lap.getCurrentLap() + 1);
		}
	}
}
