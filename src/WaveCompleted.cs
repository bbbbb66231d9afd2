/*
 * Shows Wave N and a bonus of 100 per wave past the first, so wave 4 gives 300.
 */
using UnityEngine;

public class WaveCompleted : StatModifier 
{
	public Color fontColor;
	int numWaves = 0;
	public override void RegisterWaveComplete(float time, int wave, XPBooster booster)
	{
		booster.SpawnText("Wave " + wave, 2.0f, false, fontColor);
		booster.SpawnBoost("Bonus", (wave - 1) * 100, fontColor, 1.2f);
	}
}
