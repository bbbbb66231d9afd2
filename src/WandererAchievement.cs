/*
 * Adds each frame's distance gain to a stored total, and at game over reports that total once as a
 * percentage of scoreToGetTo.
 */
using UnityEngine;

public class WandererAchievement : GOBAchievement {

	private bool didReport = false;

	private int lastDist;

	private PlayerStats player;

	// Update is called once per frame
	void Update () {
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
		}

		int dif = (int)(player.GetDistance()-lastDist);
		lastDist = (int)player.GetDistance();
		// A drop in distance, or no change, adds nothing; lastDist starts at 0, so the first frame
		// adds the whole current distance.
		if (dif>0) {
			PlayerPrefs.SetInt(intID, PlayerPrefs.GetInt(intID,0)+dif);
		}
		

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
