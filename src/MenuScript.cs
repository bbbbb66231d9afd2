/*
 * In-game pause menu. Showing it pauses through TimeSlowManager, enables the blur, brings in the
 * vignette and menu panels, and hides the meshes under toDisable. Hiding it reverses the visuals
 * and locks Toggle; Update resumes time 1.5 real seconds later and unlocks it. Once the player is
 * dead, Toggle stays locked.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	public UIInteractivePanel menuPanel;
	public UIInteractivePanel[] vignette;
	public BlurEffect toBlur;
	
	bool visible = false;
	
	public GameObject toDisable;
	
	public InGameMenuScript selections;

	public OutroScript outro;
	
	/// <summary>
	/// Blocks Toggle. It is set while a resume is pending, and for good once the player is dead,
	/// because Update then returns before it can clear it.
	/// </summary>
	bool lockToggle = false;
	
	/// <summary>
	/// Real-time moment to resume; positive infinity means none is pending.
	/// </summary>
	float resumeAt = float.PositiveInfinity;
	
	public bool IsVisible() {
		return visible;
	}
	
	/// <summary>
	/// An application pause only opens the menu, never closes it.
	/// </summary>
	public void OnApplicationPause(bool doPause) {
		if(doPause) {
			if(!IsVisible()) {
				Toggle();
			}
		}
	}
	
	public void ToggleIfHidden() {
		if(!IsVisible()) {
			Toggle();
		}
	}
	
	/// <summary>
	/// Removes the vignette and blur without touching visible or the menu panel.
	/// </summary>
	public void DismissImmediate() {
		foreach(UIInteractivePanel panel in vignette) {
			if(panel) {
				panel.Dismiss();
			}
		}
		
		if(toBlur) {
			toBlur.SetEnabled(false);
		}
		
		if(outro) {
			outro.SkipBlur();
		}
	}
	
	public void Toggle () {
		if(lockToggle) {
			return;
		}
		
		if(GameObject.FindGameObjectWithTag("Player")) {
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<HealthScript>().IsDead()) {
				lockToggle = true;
				return;
			}
		}
		
		if(selections) {
			selections.selection = 0;
		}
		
		visible = !visible;
		
		if(visible) {
			if(audio && audioIn) {
				audio.PlayOneShot(audioIn);
			}
		} else {
			if(audio && audioOut) {
				audio.PlayOneShot(audioOut);
			}
		}
		
		if(visible) {
			TimeSlowManager.GetTimeSlowManager().Pause();
			
			if(toBlur) {
				toBlur.SetEnabled(true);
			}
			
			foreach(UIInteractivePanel panel in vignette) {
				panel.BringIn();
			}
			
			if(toDisable) {
				foreach(MeshRenderer renderer in toDisable.GetComponentsInChildren<MeshRenderer>()) {
					renderer.enabled = false;
				}
			}
			
			menuPanel.BringIn();
		} else {
			// Uses realtimeSinceStartup, so the delay runs regardless of Time.timeScale.
			resumeAt = Time.realtimeSinceStartup + 1.5f;
			
			lockToggle = true;
			
			foreach(UIInteractivePanel panel in vignette) {
				if(panel) {
					panel.Dismiss();
				}
			}
			
			if(toDisable) {
				foreach(MeshRenderer renderer in toDisable.GetComponentsInChildren<MeshRenderer>()) {
					renderer.enabled = true;
				}
			}
			
			menuPanel.Dismiss();
		}
	}
	
	void Update () {
	
		if(GameObject.FindGameObjectWithTag("Player")) {
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<HealthScript>().IsDead()) {
				lockToggle = true;
				return;
			}
		}
		
		// Completes a close: unlocks Toggle, resumes time and disables the blur.
		if(Time.realtimeSinceStartup > resumeAt) {
			lockToggle = false;
			resumeAt = float.PositiveInfinity;
			TimeSlowManager.GetTimeSlowManager().Continue();
			if(toBlur) {
				toBlur.GetComponent<BlurEffect>().SetEnabled(false);
			}
		}
	}
}
