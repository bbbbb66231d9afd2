using UnityEngine;

/// <summary>
/// One entry of a spawner's table: what to spawn, how often by weight or by distance, and the
/// fire buffs its sword starts with.
/// </summary>
[System.Serializable]
public class SpawnInfo {
	public GameObject toSpawn;
	// Each spawn picks toSpawn or one of these alike.
	public GameObject[] otherSpawnOptions = new GameObject[0];

	// Weight relativeProbability + level * increasePerLevel, clamped at zero.
	public float relativeProbability = 1;
	public float increasePerLevel;

	// Spawns once every spawnEvery units of distance instead of by weight.
	public bool spawnByDistance;
	public float spawnEvery;

	public bool randomName;
	public bool forceFireBuffSpawn;
	public bool extraFireBuff;
}
