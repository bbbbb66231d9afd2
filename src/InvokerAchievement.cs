/*
 * Adds one to a stored count for each power use, and at game over reports the count once as a
 * percentage of scoreToGetTo.
 */
using UnityEngine;

public class InvokerAchievement : GOBAchievement {
	

	private bool didReport = false;

	public override void RegisterPowerUse(float time, XPBooster booster) {
		PlayerPrefs.SetInt(intID, PlayerPrefs.GetInt(intID, 0)+1);
	}

	// Update is called once per frame
	void Update () {
		
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				didReport = true;

				// Without an authenticated user nothing is reported, but the count stays stored.
				if (Social.localUser.authenticated) {
					Social.ReportProgress(achievementID, PlayerPrefs.GetInt(intID)/scoreToGetTo*100, null);
				}
			}
		}
		
		
	}

}
