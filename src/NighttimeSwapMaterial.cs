/*
 * Swaps the renderer to a night material and back to the material it had at Awake. The dark flag
 * is still set when no night material is assigned.
 */
using UnityEngine;

public class NighttimeSwapMaterial : MonoBehaviour {
	
	public Material nightMaterial;
	private Material originalMaterial;
	private bool dark;
	
	private void Awake () {
		originalMaterial = renderer.material;
	}
	
	public bool IsDark () {
		return dark;
	}
	
	public void SetNighttime () {
		dark = true;
		if (nightMaterial) {
			renderer.material = nightMaterial;
		}
	}
	
	public void ResetDaytime () {
		dark = false;
		renderer.material = originalMaterial;
	}
}
