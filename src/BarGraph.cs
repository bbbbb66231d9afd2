/*
 * On start, animates every bar to a random height over five seconds.
 */
using UnityEngine;

public class BarGraph : MonoBehaviour {

	public BarGraphBarScript[] bars;

	// Use this for initialization
	void Start () {
		foreach (BarGraphBarScript bar in bars) {
			bar.SetHeight(Random.value, 5.0f);
		}
	}
}
