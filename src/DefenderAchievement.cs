/*
 * Counts kills into a stored int when increment is set, and at game over reports that count once
 * as a percentage of scoreToGetTo.
 */
using UnityEngine;

public class DefenderAchievement : GOBAchievement {
	public bool increment = false;

	private bool didReport = false;

	public override void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster) {
		if (increment) {
			PlayerPrefs.SetInt(intID, PlayerPrefs.GetInt(intID, 0)+1);
		}
	}


	// Update is called once per frame
	void Update () {
		
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				didReport = true;

				if (Social.localUser.authenticated) {
					// Example: 30 kills with a scoreToGetTo of 60 reports 50.
					Social.ReportProgress(achievementID, PlayerPrefs.GetInt(intID)/scoreToGetTo*100, null);
				}
			}
		}
		
		
	}

}
