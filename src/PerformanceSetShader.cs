using UnityEngine;

public class PerformanceSetShader : PerformanceSetting {
	public string lowendShader;
	public string highendShader;
	
	public override void SetPerformanceSetting(int performanceLevel) {
		switch(performanceLevel) {
		case 0:
			// Shader.Find takes the name string; a name that is not found yields null.
			renderer.material.shader = Shader.Find(lowendShader);
			break;
		default:
		case 1:
			renderer.material.shader = Shader.Find(highendShader);
			break;
		}
	}
}
