/*
 * Spawns a ripple at each foot when its footstep sound starts and destroys it after 2 seconds.
 * Each time this object's health percentage changes, it turns the plane by 7.5 degrees, negative
 * when left is set.
 */
using UnityEngine;

public class VersusScript : MonoBehaviour {
	private float lastHealth;
	public GameObject plane;
	public bool left;
	public AudioSource leftFoot;
	public AudioSource rightFoot;
	public GameObject ripple;
	private bool leftDown;
	private bool rightDown;

	void Update () {
		if (leftFoot.isPlaying){
			// leftDown allows one ripple per playback and resets when the sound stops.
			if (!leftDown){
				GameObject rip = (GameObject) Instantiate(ripple, leftFoot.gameObject.transform.position, Quaternion.identity);
				Destroy(rip, 2.0f);
				leftDown = true;
			}
		} else {
			leftDown = false;
		}
		
		if (rightFoot.isPlaying){
			if (!rightDown){
				GameObject rip = (GameObject) Instantiate(ripple, rightFoot.gameObject.transform.position, Quaternion.identity);
				Destroy(rip, 2.0f);
				rightDown = true;
			}
		} else {
			rightDown = false;
		}
		float hp = GetComponent<HealthScript>().GetHealthPercentage();
		// lastHealth starts at 0, so any nonzero health turns the plane on the first frame.
		if (hp != lastHealth){
			plane.transform.localRotation = Quaternion.Slerp(plane.transform.localRotation, Quaternion.Euler(plane.transform.localRotation.eulerAngles + new Vector3(0,7.5f * (left?-1:1),0)), 1);
			lastHealth = hp;
		}
	}
}
