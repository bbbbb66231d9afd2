/*
 * Renames objects spawned by the followed spawn point with the nameplates entries, in order, until
 * the entries run out. A spawn counts as new when the first spawned object differs from the last
 * one renamed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LostHeartsNamePlates : MonoBehaviour {

    public SpawnPointScript toFollow;

    private int currentIndex;
    private GameObject lastSpawn;

    public string[] nameplates;

	// Update is called once per frame
	void LateUpdate () {
        if (currentIndex < nameplates.Length)
        {
            List<GameObject> spawnedObjects = toFollow.GetSpawnedObjects();
            if (spawnedObjects != null && spawnedObjects.Count > 0 && spawnedObjects[0] != lastSpawn)
            {
                lastSpawn = spawnedObjects[0];
                lastSpawn.name = nameplates[currentIndex];
                currentIndex++;
            }
        }
	}
}
