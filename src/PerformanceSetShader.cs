/*
 * Looks up the level's shader by name with Shader.Find and puts it on this renderer's material.
 * Any level other than low uses the high-end name.
 */
using UnityEngine;

public class PerformanceSetShader : PerformanceSetting {
	public string lowendShader;
	public string highendShader;
	
	public override void SetPerformanceSetting(int performanceLevel) {
		switch(performanceLevel) {
		case PerformanceOptions.LOW_PERFORMANCE:
			renderer.material.shader = Shader.Find(lowendShader);
			break;
		default:
		case PerformanceOptions.HIGH_PERFORMANCE:
			renderer.material.shader = Shader.Find(highendShader);
			break;
		}
	}
}
