/*
 * Disables this object's animation at low performance and enables it at any other level.
 */
using UnityEngine;

public class PerformanceAnimation : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			animation.enabled = false;
		}
		else {
			animation.enabled = true;
		}
	}
}
