using UnityEngine;

/// <summary>
/// Follows a racing car through the lap and waypoint triggers and works out its place among the
/// other cars for PositionManager.
/// </summary>
public class LapManager : MonoBehaviour {
	public int CurrentLap;
	public int CurrentWaypoint;
	public Transform lastWaypoint;

	void OnTriggerEnter (Collider coll) {
		// The lap line starts the new lap's count of waypoints.
		if (coll.gameObject.tag == "lap") {
			CurrentLap++;
			CurrentWaypoint = 0;
			lastWaypoint = coll.transform;
		}
		// Waypoints are tagged target1 to target6; the number is the waypoint's order on the lap.
		for (int i = 1; i <= 6; i++) {
			if (coll.gameObject.tag == "target" + i) {
				CurrentWaypoint = i;
				lastWaypoint = coll.transform;
			}
		}
	}

	/// <summary>
	/// Returns this car's place, 1 for the leader: one more than the number of other cars ahead of
	/// it.
	/// </summary>
	public int CompareDistanceToOthers (LapManager[] cars) {
		int place = 1;
		foreach (LapManager car in cars) {
			if (car != this && car.IsAheadOf (this)) {
				place++;
			}
		}
		return place;
	}

	/// <summary>
	/// More laps lead; on equal laps the higher last waypoint leads; at the same waypoint (or lap
	/// line) the car farther past it leads.
	/// </summary>
	bool IsAheadOf (LapManager other) {
		if (CurrentLap != other.CurrentLap) {
			return CurrentLap > other.CurrentLap;
		}
		if (CurrentWaypoint != other.CurrentWaypoint) {
			return CurrentWaypoint > other.CurrentWaypoint;
		}
		return DistanceToWaypoint () > other.DistanceToWaypoint ();
	}

	float DistanceToWaypoint () {
		return lastWaypoint == null ? 0 : Vector3.Distance (transform.position, lastWaypoint.position);
	}
}
