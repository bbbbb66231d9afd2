/*
 * On its first Update only, switches every NighttimeSwapMaterial under setNighttime to night when
 * the stored currentMission matches any listed mission's number.
 */
using UnityEngine;

public class NighttimeArea : MonoBehaviour {
	public GameObject setNighttime;
	public MissionScript[] nighttimeOnMissions;
	
	private bool didSet = false;
	
	// Update is called once per frame
	void Update () {
		if(!didSet) {
			// Set before the search, so the check never repeats even when no mission matches.
			didSet = true;
			foreach(MissionScript ms in nighttimeOnMissions) {
				if(PlayerPrefs.GetInt("currentMission") == ms.missionNumber) {
					foreach(NighttimeSwapMaterial nsm in setNighttime.GetComponentsInChildren(typeof(NighttimeSwapMaterial))) {
						nsm.SetNighttime();
					}
					break;
				}
			}
		}
	}
}
