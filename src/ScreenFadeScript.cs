/*
 * Empty marker component; StartMenuScript looks it up to reach its fade animation.
 */
using UnityEngine;

public class ScreenFadeScript : MonoBehaviour {
	
	private void Start() {
		
	}
	
	private void Update() {
	
	}
}
