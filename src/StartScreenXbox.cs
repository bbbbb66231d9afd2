/*
 * Maps controller buttons on the start screen. Jump on the start page skips the running cinematic,
 * or starts survival mode once screen has stopped playing. B goes back while the back button is
 * active.
 */
using UnityEngine;

public class StartScreenXbox : MonoBehaviour {
	
	private bool skipped = false;
	public Animation screen;
	public StartMenuScript startmenu;
	public GameObject backButton;
	
	private void Update () {
		if(Input.GetButtonUp("Jump") && startmenu.current == StartMenuScript.START) {
			if(!screen.isPlaying) {
				startmenu.GoToSurvivalMode();
			} else {
				GetComponentInChildren<SkipStartCinematicScript>().SkipCinematic();
			}
		} else if(Input.GetButtonUp("XBoxB")) {
			if(backButton.active) {
				startmenu.GoToMainMenu();
			}
		}
	}
}
