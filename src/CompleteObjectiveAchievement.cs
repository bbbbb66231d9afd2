/*
 * Latches the objective's completion and reports full progress once, either at game over or
 * straight away when updateImmediate is set.
 */
using UnityEngine;

public class CompleteObjectiveAchievement : GOBAchievement {
	
	public BasicObjective objective;
	public bool updateImmediate;
	
	private bool completed;
	private bool didReport;
	
	// Update is called once per frame
	void Update () {
		if (objective) {
			if (objective.Completed()) {
				// completed is never cleared, so an objective finished earlier still counts at
				// game over.
				completed = true;
			}
		}
		
		if ( ! didReport) {
			if (TimeSlowManager.GetTimeSlowManager().IsGameOver() || updateImmediate) {
				if (completed) {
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
