/*
 * Objective that is complete exactly when the assigned spawn point reports itself depleted.
 */
using UnityEngine;

public class DepleteSpawnPoint : BasicObjective {
	public SpawnPointScript spawnToDeplete;
	
	public override bool Completed () {
		return spawnToDeplete.Depleted ();
	}
}
