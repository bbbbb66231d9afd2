/*
 * Holds an audioVolume value and tests Application.isEditor in UpdateVolume and Update.
 */
using UnityEngine;

public class DebugAudio : MonoBehaviour {
	
	public float audioVolume;
	
	public void UpdateVolume() {
		if (Application.isEditor) {
		}
	}
	
	void Update() {
		if (Application.isEditor) {
		}
	}
}
