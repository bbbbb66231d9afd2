/*
 * Level picker: draws one button per scene after index 0, 128 pixels apart, and a click loads that
 * scene and stops drawing the rest.
 */
using UnityEngine;

public class StartScreenScript : MonoBehaviour {
	
	private void OnGUI() {
		for(int x = 1; x < Application.levelCount; ++x) {
			Rect r = new Rect(x*128, 75, 100, 100);
			if(GUI.Button(r, "Level_"+x)) {
				Application.LoadLevel(x);
				break;
			}
		}
	}
}
