/*
 * Sets the Water component to simple mode at low performance and to refractive mode at any other
 * level.
 */
using UnityEngine;

public class PerformanceSetWater : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			GetComponent<Water>().m_WaterMode = Water.WaterMode.Simple;
		}
		else {
			GetComponent<Water>().m_WaterMode = Water.WaterMode.Refractive;
		}
	}
}
