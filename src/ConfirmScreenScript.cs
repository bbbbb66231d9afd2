/*
 * Shows one shared confirmation panel: static Show forwards to the instance registered in Awake,
 * which sets the text, stores the caller and brings the panel in. Confirmed and Declined play a
 * sound, dismiss the panel and notify that caller.
 */
using UnityEngine;

public class ConfirmScreenScript : MonoBehaviour {
	/// <summary>
	/// The last instance to wake wins, and Show needs one to have woken.
	/// </summary>
	static ConfirmScreenScript confirmScreen;
	
	public UIInteractivePanel panel;
	public SpriteText confirmationText;
	
	public AudioClip yesSound;
	public AudioClip noSound;
	public AudioClip showSound;
	
	private ConfirmScreenCaller currentCaller;
	
	
	void Awake () {
		confirmScreen = this;
	}
	
	void ShowLocal (string text, ConfirmScreenCaller callback) {
		audio.PlayOneShot(showSound);
		confirmationText.Text = text;
		currentCaller = callback;
		panel.BringIn();
	}
	
	public void Confirmed() {
		audio.PlayOneShot(yesSound);
		panel.Dismiss();
		
		if (currentCaller) {
			currentCaller.Confirmed();
		}
	}
	
	public void Declined() {
		audio.PlayOneShot(noSound);
		panel.Dismiss();
		
		if (currentCaller) {
			currentCaller.Declined();
		}
	}
	
	public static void Show (string text, ConfirmScreenCaller callback) {
		confirmScreen.ShowLocal(text, callback);
	}
}
