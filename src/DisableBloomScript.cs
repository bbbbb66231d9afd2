/*
 * Destroys the assigned bloom effect on Awake unless enableBloom is set.
 */
using UnityEngine;

public class DisableBloomScript : MonoBehaviour {

	public BloomAndLensFlares bloom;
	
	public bool enableBloom;
	void Awake() {
		if (bloom && !enableBloom) {
			Destroy(bloom);
		}
	}
}
