/*
 * Disables this object's renderer at low performance and enables it at any other level.
 */
using UnityEngine;

public class PerformanceDisableRenderer : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			renderer.enabled = false;
		}
		else {
			renderer.enabled = true;
		}
	}
}
