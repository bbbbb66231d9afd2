/*
 * Rocks the local rotation about y and z for the duration set by Shake. When that ends, it
 * restores the rotation recorded in Start once.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private float shakeTime;
	private float shakeUntil;
	private float strength;

	private Quaternion startRot;

	// Use this for initialization
	void Start () {
		startRot = transform.localRotation;
	}

	public void Shake(float seconds, float stren) {
		shakeUntil = Time.time + seconds;

		strength = stren;
		shakeTime = seconds;
	}

	private bool reset = false;

	// Update is called once per frame
	void Update () {
		if (Time.time<shakeUntil) {
			reset = false;
			// The phase runs from 5 down to -5 over the shake, so the sine swings several times
			// before it stops.
			float cycle = Mathf.Sin(((shakeUntil-Time.time)/shakeTime-0.5f)*10);

			transform.localRotation = Quaternion.Euler(startRot.eulerAngles + new Vector3(0,strength*cycle, strength*cycle));


		} else if (!reset) {
			reset = true;
			transform.localRotation = startRot;
		}
	}
}
