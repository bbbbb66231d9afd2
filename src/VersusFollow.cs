/*
 * Moves this object each physics step toward an average, easing by Slerp. The average takes in the
 * toAvg objects, a point 3 units behind each spawned fighter, and this object's own position. z
 * comes from the squared distance between successive followed fighters: close fighters pull it
 * forward and far ones push it back. Fighters whose VoidChosenScript says not to follow are
 * skipped.
 */
using UnityEngine;

public class VersusFollow : MonoBehaviour {
	public GameObject[] toAvg;
	public SpawnPointScript[] spawns;
	public GameObject sphere;

	void FixedUpdate () {
		Vector3 avg = new Vector3();
		float depth = 0.4f;
		int count = 0;
		foreach (GameObject go in toAvg) {
			if (go) {
				avg += go.transform.position;
				count++;
			}
		}
		bool first = true;
		Vector3 oldPos = Vector3.zero;
		foreach (SpawnPointScript spawnPoint in spawns) {
			foreach (GameObject fighter in spawnPoint.GetSpawnedObjects()) {
				if (fighter) {
					VoidChosenScript voidChosen = fighter.GetComponent<VoidChosenScript>();
					if (voidChosen && !voidChosen.ShouldFollowInMultiplayer()) {
						continue;
					}
					if (!first) {
						depth = (fighter.transform.position - oldPos).sqrMagnitude;
						// Squared distance clamped to 4..100 maps linearly to depth 0.5..-2.5;
						// e.g. 52 gives (1-0.5)*3-2.5 = -1. With one fighter, depth stays 0.4.
						depth = (1-(Mathf.Clamp(depth, 4,100)-4)/96)*3 - 2.5f;
					}
					oldPos = fighter.transform.position;
					first = false;
					avg += fighter.transform.position + fighter.transform.TransformDirection(Vector3.back) * 3;
					count++;
				}
			}
		}
		// Own position counts too, so count is never zero and the average is defined with nothing
		// tracked.
		avg += transform.position;
		count++;

		avg /= count;
		// z is clamped to -3.5..0.4, so the 0.5 maximum becomes 0.4.
		avg.z = Mathf.Clamp(depth, -3.5f, 0.4f);
		transform.position = Vector3.Slerp(transform.position, avg, Time.deltaTime * 2);
		if (sphere) {
			// Turns the sphere 15 degrees per second around its y axis.
			sphere.transform.localRotation = Quaternion.Euler(sphere.transform.localRotation.eulerAngles + new Vector3(0,15 * Time.deltaTime,0));
		}
	}
}
