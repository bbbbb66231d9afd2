/*
 * Succeeds once a run of kills reaches scoreToGetTo without a hurt in between, and reports full
 * progress at game over.
 */
using UnityEngine;

public class Untouchable : GOBAchievement {

	private int numKills;
	private bool didReport = false;
	private bool succeeded = false;
	
	public override void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster) {
		numKills++;
		// Example: with scoreToGetTo 10, the tenth kill in a row sets success.
		if (numKills>=scoreToGetTo) {
			succeeded = true;
		}
	}
	
	public override void RegisterHurt(float time, int enemyType, int swipeID, XPBooster booster) {
		// A hurt resets the streak, but a success already reached stays set.
		numKills = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				
				// didReport is set only on success, so the check repeats every frame otherwise.
				if (succeeded) {
					
					didReport = true;
					
					Debug.Log("SUCCEEDED " + achievementID);

					if (Social.localUser.authenticated) {
						Social.ReportProgress(achievementID, 100, null);
					}
				}
			}
		}
	}
}
