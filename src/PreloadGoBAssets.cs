using UnityEngine;

//Preload some GoBSkeleton assets for a GoBSkeleton preing scene
public class PreloadGoBAssets : MonoBehaviour {
	
	void Awake() {
		// Children are marked as well, so each preloaded object survives scene loads.
		DontDestroyOnLoad (gameObject);
		foreach (Transform child in gameObject.GetComponentsInChildren<Transform>()) {
			DontDestroyOnLoad (child.gameObject);
		}
	}
}
