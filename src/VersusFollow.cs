using UnityEngine;

/// <summary>
/// Moves the camera anchor toward the average of the tracked objects, spawned fighters and itself.
/// </summary>
public class VersusFollow : MonoBehaviour {
	public GameObject[] toAvg;
	public SpawnPointScript[] spawns;
	public GameObject sphere;

	void FixedUpdate () {
		Vector3 avg = new Vector3();
		float speed = 0.4f;
		int amt = 0;
		foreach (GameObject go in toAvg) {
			if (go) {
				avg += go.transform.position;
				amt++;
			}
		}
		bool first = true;
		Vector3 oldPos = Vector3.zero;
		foreach (SpawnPointScript spawnPoint in spawns) {
			foreach (GameObject gg in spawnPoint.GetSpawnedObjects()) {
				if (gg) {
					VoidChosenScript v = gg.GetComponent<VoidChosenScript>();
					if (v && !v.ShouldFollowInMultiplayer()) {
						continue;
					}
					if (!first) {
						speed = (gg.transform.position - oldPos).sqrMagnitude;
						// Spacing between fighters sets depth: squared distance 4 or less gives
						// 0.5, 100 or more gives -2.5, later clamped to 0.4 at most.
						speed = (1-(Mathf.Clamp(speed, 4,100)-4)/96)*3 - 2.5f;
					}
					oldPos = gg.transform.position;
					first = false;
					// Each fighter is weighted 3 units behind it in its own frame.
					avg += gg.transform.position + gg.transform.TransformDirection(Vector3.back) * 3;
					amt++;
				}
			}
		}
		// Own position counts too, so amt is never zero and the average is defined with nothing
		// tracked.
		avg += transform.position;
		amt++;

		avg /= amt;
		avg.z = Mathf.Clamp(speed, -3.5f, 0.4f);
		transform.position = Vector3.Slerp(transform.position, avg, Time.deltaTime * 2);
		if (sphere) {
			sphere.transform.localRotation = Quaternion.Euler(sphere.transform.localRotation.eulerAngles + new Vector3(0,15 * Time.deltaTime,0));
		}
	}
}
