/*
 * Adds one to a stored count for each broken sword, and at game over reports the count once as a
 * percentage of scoreToGetTo.
 */
using UnityEngine;

public class WeaponsBrokenAchievement : GOBAchievement {

	private bool didReport = false;

	public override void RegisterBreakSword(float time, int enemyType, int swipeID, XPBooster booster) {
		PlayerPrefs.SetInt(intID, PlayerPrefs.GetInt(intID, 0)+1);
	}

	// Update is called once per frame
	void Update () {
		
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				didReport = true;

				if (Social.localUser.authenticated) {
					// Example: 5 breaks out of 20 needed reports 25.
					Social.ReportProgress(achievementID, PlayerPrefs.GetInt(intID)/scoreToGetTo*100, null);
				}
			}
		}
		
		
	}

}
