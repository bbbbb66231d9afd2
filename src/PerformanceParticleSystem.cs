/*
 * At low performance, stops emission, clears and stops this particle system, then destroys its
 * game object. Any other level re-enables emission and plays it.
 */
using UnityEngine;

public class PerformanceParticleSystem : PerformanceSetting {
	public override void SetPerformanceSetting(int performanceLevel) {
		if(performanceLevel == PerformanceOptions.LOW_PERFORMANCE) {
			particleSystem.enableEmission = false;
			particleSystem.Clear();
			particleSystem.Stop();
			Destroy(particleSystem.gameObject);
		}
		else {
			particleSystem.enableEmission = true;
			particleSystem.Play();
		}
	}
}
