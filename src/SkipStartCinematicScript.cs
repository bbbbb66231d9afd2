/*
 * Skips the opening cinematic in two presses. The first jumps every playing animation in toSkip to
 * its end. The second, if more than half a second after the previous press, continues the start
 * menu, or goes to survival mode when xbox is set. After Done, one press does both steps, and
 * later presses do nothing.
 */
using UnityEngine;

public class SkipStartCinematicScript : MonoBehaviour {

	public GameObject[] toSkip;
	
	public StartMenuScript startMenu;
	
	int skipped = 0;
	
	public bool xbox = false;
	
	bool done = false;
	
	float lastPress = -1;
	
	private void Start() {
		Time.timeScale = 1;
	}
	
	public void Done() {
		done = true;
	}
	
	public void SkipCinematic() {
		switch(skipped) {
		case 0:
			foreach(GameObject obj in toSkip) {
				// Each object in toSkip needs an Animation component.
				Animation anim = obj.animation;
				
				if(anim.isPlaying) {
					foreach(AnimationState state in anim) {
						state.normalizedTime = 1;
					}
				}
			}
			
			++skipped;
			
			if(done) {
				SkipCinematic();
			}
			break;
			
		case 1:
			if(Time.time - lastPress > 0.5) {
				if(xbox) {
					startMenu.GoToSurvivalMode();
				} else {
					startMenu.ContinueFromStart();
				}
				++skipped;
			}
			break;
		}
		
		lastPress = Time.time;
	}
}
