using UnityEngine;

public class PerformanceSetLight : PerformanceSetting {
	
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == 0) {
			light.enabled = false;
		}
		else {
			light.enabled = true;
		}
	}
}
