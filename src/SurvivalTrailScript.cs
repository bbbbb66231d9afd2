/*
 * Fades the speed trails toward an alpha set through SetPercentage, and destroys them at
 * performance level 0.
 */
using UnityEngine;

public class SurvivalTrailScript : PerformanceSetting 
{
	public float maxValue;
	
	float percentage;
	
	public CharacterSpeedTrails[] trails;

	public void SetPercentage(float p)
	{
		percentage = p;
	}
	
	void Update()
	{
		// set opacity of each thing
		foreach (CharacterSpeedTrails trail in trails)
		{
			if (trail)
			{
				Color col = trail.renderer.material.GetColor("_TintColor");
				Color toSet = col;
				
				// The target alpha is percentage × 0.3, capped at 0.1, so any percentage from
				// about 0.33 up gives 0.1. Lerping by deltaTime × 5 eases toward it over several
				// frames.
				toSet.a = Mathf.Min(0.1f, percentage * 0.3f);
				trail.renderer.material.SetColor("_TintColor", Color.Lerp(col, toSet, Time.deltaTime * 5f));
			}
		}
	}

	public override void SetPerformanceSetting (int performanceLevel)
	{
		if (performanceLevel == 0)
		{
			foreach (CharacterSpeedTrails trail in trails)
			{
				if (trail)
				{
					Destroy(trail.gameObject);
				}
			}
		}
		else
		{
			// leave them be
		}
	}
}
