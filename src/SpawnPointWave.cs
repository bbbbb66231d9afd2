/*
 * Inspector-editable data for one wave, which SpawnPointSurvival copies into its spawner.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPointWave {
	public SpawnInfo[] toSpawn;
    public bool fireBuff;
    public bool oneHitFireBuff;
    public int maxSpawn;
    public int maxTotalSpawn;

    void OnInspectorGUI()
    {
        if (oneHitFireBuff)
        {
            fireBuff = false;
        }
    }
}
