/*
 * Enables the point light only for listed missions that match the saved current mission, and keeps
 * blur off unless a non-low performance level is set.
 */
using UnityEngine;

public class CaveOfMemoryLightScript : PerformanceSetting {
	
	public BlurEffect blur;

	public MissionScript[] enablePointLightMissions;
	
	private bool doBlur;
	
	void Start () {
		// The light starts off, and any one matching mission is enough to enable it.
		light.enabled = false;

		foreach (MissionScript mission in enablePointLightMissions) {
			if (PlayerPrefs.GetInt("currentMission") == mission.missionNumber) {
				light.enabled = true;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (!doBlur && blur) {
			blur.SetEnabled(false);
		}
	}
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if (performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			doBlur = false;
		} else {
			doBlur = true;
		}
	}
}
