/*
 * Awards a growing XP multiplier for consecutive kills without being hurt, capped at 24 kills; a
 * hurt clears the multiplier and restarts the streak.
 */
using UnityEngine;

public class CleanKills : StatModifier {
	
	const int MAX = 24;
	
	int numKills = 0;
	
	public override void RegisterKill (float time, int enemyType, int swipeID, XPBooster booster) {
		bool atMax = (numKills == MAX);
		
		// After a hurt sets -1, the next kill reaches only 0 and gives no boost, and the one after
		// gives 2. Reaching 24 gives 25, then no more.
		numKills = Mathf.Min(numKills+1,MAX);
		
		if(numKills > 0 && !atMax) {
			booster.SpawnMultiplierBoost("Unscathed",numKills+1);
		}
	}
	
	public override void RegisterHurt(float time, int enemyType, int swipeID, XPBooster booster) {
		numKills = -1;
		booster.ClearMultiplier();
	}
}
