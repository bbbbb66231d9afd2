/*
 * Turns this object's light off at low performance and on at any other level.
 */
using UnityEngine;

public class PerformanceSetLight : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			light.enabled = false;
		}
		else {
			light.enabled = true;
		}
	}
}
