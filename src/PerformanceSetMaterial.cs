/*
 * Swaps the renderer's material between the low-end and high-end assets by level, with any unknown
 * level treated as high. Outside the editor, the field for the other level is cleared once one is
 * applied.
 */
using UnityEngine;

public class PerformanceSetMaterial : PerformanceSetting {
	public Material lowendEnd;
	public Material highendEnd;

	
	public override void SetPerformanceSetting(int performanceLevel) {
		switch(performanceLevel) {
		case PerformanceOptions.LOW_PERFORMANCE:
			if(renderer.material != lowendEnd) {
				renderer.material = lowendEnd;
			}
			if(!Application.isEditor) {
				highendEnd = null;
			}
			break;
		default:
		case PerformanceOptions.HIGH_PERFORMANCE:
			if(renderer.material != highendEnd) {
				renderer.material = highendEnd;
			}
			if(!Application.isEditor) {
				lowendEnd = null;
			}
			break;
		}
	}
}
