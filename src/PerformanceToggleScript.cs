/*
 * Disables the chosen script at low performance and enables it at any other level; a missing
 * target is skipped.
 */
using UnityEngine;

public class PerformanceToggleScript : PerformanceSetting {
	public MonoBehaviour toToggle;


	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			if(toToggle) {
				toToggle.enabled = false;
			}
		}
		else {
			if(toToggle)
				toToggle.enabled = true;
		}
	}
}
