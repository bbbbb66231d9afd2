/*
 * Draws a full-screen backdrop and a progress bar for loadOp once another script assigns it; until
 * then nothing is drawn.
 */
using UnityEngine;

public class LoadScreen : MonoBehaviour {
	
	public Texture2D fillTexture;
	public Texture2D progressTexture;
	
	public AsyncOperation loadOp;
	
	private void Start() {
	}
	
	private void OnGUI() {
		if(loadOp == null) {
			return;
		}
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fillTexture,ScaleMode.StretchToFill);
		// Bar width is screen width times progress (0 to 1), 32 pixels tall and 64 above the
		// bottom edge.
		GUI.DrawTexture(new Rect(0,Screen.height-64,Screen.width*loadOp.progress,32),progressTexture,ScaleMode.StretchToFill);
	}
}
