/*
 * Counts kills of one enemy type into a stored int, and at game over reports it once as a
 * percentage of scoreToGetTo.
 */
using UnityEngine;

public class TrackEnemyTypeKills : GOBAchievement {

	public int enemyTypeToTrack;

	private bool didReport = false;

	public override void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster) {
		// Kills of any other type leave the count unchanged.
		if (enemyTypeToTrack==enemyType) {
			PlayerPrefs.SetInt(intID, PlayerPrefs.GetInt(intID,0)+1);
		}
	}


	// Update is called once per frame
	void Update () {
		
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				didReport = true;

				if (Social.localUser.authenticated) {
					Social.ReportProgress(achievementID, PlayerPrefs.GetInt(intID)/scoreToGetTo*100, null);
				}
			}
		}
		
		
	}
}
