/*
 * Holds an on/off flag set by Alacrity; Update mirrors it onto the trail and the extension
 * renderer, and FixedUpdate mirrors it onto the collider, so the extra hit area exists only while
 * the flag is on.
 */
using UnityEngine;

public class AlacrityExtendedBox : MonoBehaviour {

	public TrailRenderer trail;
	public MeshRenderer extension;
	
	private bool isOn = false;
	
	public void SetExtension(bool on){
		isOn = on;
	}
	
	void Update () {
		trail.enabled = isOn;
		extension.renderer.enabled = isOn;
	}
	
	void FixedUpdate() {
		collider.enabled = isOn;
	}
}
