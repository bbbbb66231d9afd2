/*
 * Gives the renderer the versus material when SetTeam names a side other than defaultSide, and
 * ResetDaytime restores the material captured in Awake. Swapped reports whether SetTeam has been
 * called since the last reset.
 */
using UnityEngine;

public class VersusSwapMaterial : MonoBehaviour {
	public Material versusMaterial;
	public int defaultSide = 0;
	private Material originalMaterial;
	private bool swapped = false;

	void Awake() {
		originalMaterial = renderer.material;
	}

	public bool Swapped() {
		return swapped;
	}

	public void SetTeam(int team) {
		swapped = true;
		if (versusMaterial && team != defaultSide) {
			renderer.material = versusMaterial;
		}
	}

	public void ResetDaytime() {
		swapped = false;
		renderer.material = originalMaterial;
	}
}
