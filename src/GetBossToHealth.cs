/*
 * Objective that watches the first object spawned by bossFrom. It completes once that object's
 * health percentage is at or below healthBelow, or once the object is gone. While complete, it
 * activates the listed objects every frame.
 */
using UnityEngine;

public class GetBossToHealth : BasicObjective {
	
	public SpawnPointScript bossFrom;
	public float healthBelow;
	public GameObject[] activateOnCompleted;
	
	private bool setSpawn;
	private HealthScript spawn;
	
	private void Update () {
		// setSpawn makes sure only the first spawned object is ever captured, even after it is
		// destroyed.
		if (!spawn && !setSpawn) {
			var spawns = bossFrom.GetSpawnedObjects();
			if (spawns.Count > 0) {
				setSpawn = true;
				spawn = spawns[0].GetComponent<HealthScript>();
			}
		}
		if (Completed ()) {
			foreach (GameObject activate in activateOnCompleted) {
				activate.SetActiveRecursively(true);
			}
		}
	}
	
	public override bool Completed () {
		if (spawn && spawn.GetHealthPercentage () <= healthBelow) {
			return true;
		}
		// The boss was captured earlier and has since been destroyed, which also counts as done.
		if (!spawn && setSpawn) {
			return true;
		}
		return false;
	}
}
