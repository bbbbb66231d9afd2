/*
 * Only in level type 1, checks the player's score once at game over and reports full progress if
 * the score reaches scoreToAchieve.
 */
using UnityEngine;

public class SurvivalScoreAchievement : GOBAchievement {
	
	public int scoreToAchieve;
	
	private bool didReport;

	private PlayerStats player;
	
	
	// Update is called once per frame
	void Update () {
		if (TimeSlowManager.GetTimeSlowManager().GetLevelType()!=1) {
			return;
		}
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
		}
		
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				
				int score = (int)player.GetScore();
				
				// didReport is set before the score test, so a run that falls short is not checked
				// again.
				didReport = true;
				
				if (score>=scoreToAchieve) {
					Debug.Log("SUCCESS " + achievementID + ": " + score);

					if (Social.localUser.authenticated) {
						Social.ReportProgress(achievementID, 100, null);
					}
					
				}
			}
		}
		
		
	}
}
