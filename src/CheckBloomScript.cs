/*
 * Turns the bloom effect on at start only when the FancyGraphics preference is stored as 1.
 */
using UnityEngine;

public class CheckBloomScript : MonoBehaviour {

	public BloomAndLensFlares bloom;
	
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey("FancyGraphics") && PlayerPrefs.GetInt("FancyGraphics") == 1) {
			bloom.enabled = true;
		}
		else {
			bloom.enabled = false;
		}
	}
	
}
