/*
 * Awards a 250 XP boost for each stretch of more than 0.2 seconds that a sword grind lasts.
 */
using UnityEngine;

public class Grinder : StatModifier {
	
	float lastGrind = 0;
	
	public override void RegisterSwordGrind(float time, int enemyType, float grindTime, int swipeID, XPBooster booster) {
		// A smaller grindTime means a new grind began. The loop runs at most once per call: from
		// 0, times 0.25 and 0.46 each boost, and 0.4 does not.
		if(grindTime < lastGrind) {
			lastGrind = 0;
		}
		
		while(grindTime - lastGrind > 0.2f) {
			lastGrind = grindTime;
			booster.SpawnBoost("Grinder",250);
		}
	}
}
