/*
 * Base for the components that PerformanceOptions calls with each new performance level.
 */
using UnityEngine;

public abstract class PerformanceSetting : MonoBehaviour {

	public abstract void SetPerformanceSetting(int performanceLevel);
}
