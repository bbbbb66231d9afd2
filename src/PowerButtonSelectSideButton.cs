/*
 * Stores a two-state setting in PlayerPrefs under the key in variable and shows whichever of two
 * renderers matches the stored value.
 */
using UnityEngine;

public class PowerButtonSelectSideButton : MonoBehaviour {
	public MeshRenderer buttonOn, buttonOff;
	public string variable;
	public int on, off, defaultValue;
	// Use this for initialization
	void Start () {
		SetSide (PlayerPrefs.GetInt (variable, defaultValue));
	}
	
	void Toggle() {
		int side = PlayerPrefs.GetInt (variable, defaultValue);
		int toGo = on;
		// Any stored value other than on, including off or an unknown one, switches to on.
		if (side == on)
			toGo = off;
		SetSide (toGo);
	}
	
	void SetSide(int side) {
		PlayerPrefs.SetInt (variable, side);
		buttonOn.enabled = (side == on);
		buttonOff.enabled = (side == off);
	}
}
