/*
 * At game over, reports full progress once if the saved last mission value exceeds
 * missionToComplete.
 */
using UnityEngine;

public class CompleteMissionAchievement : GOBAchievement {

	public int missionToComplete;

	private bool didReport;

	
	void Update () {
		// didReport stops repeat reports on later frames.
		if (!didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
				if (JCloudData.GetIntMax("lastMission", 1)>missionToComplete) {
					didReport = true;

					if (Social.localUser.authenticated) {
						Social.ReportProgress(achievementID, 100, null);
					}
				}
			}
		}


	}
}
