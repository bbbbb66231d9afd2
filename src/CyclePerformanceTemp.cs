/*
 * Relays a CyclePerformance call to the assigned PerformanceOptions.
 */
using UnityEngine;

public class CyclePerformanceTemp : MonoBehaviour {
	public PerformanceOptions perfOptions;
	
	public void CyclePerformance() {
		perfOptions.CyclePerformance();
	}
}
