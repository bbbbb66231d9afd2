/*
 * Disables this object's collider at low performance and enables it at any other level.
 */
using UnityEngine;

public class PerformanceDisableCollider : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			collider.enabled = false;
		}
		else {
			collider.enabled = true;
		}
	}
}
