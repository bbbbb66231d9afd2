/*
 * Sets every animation state from real elapsed time, so playback keeps moving while game time is
 * slowed or paused; Reset restarts the clock.
 */
using UnityEngine;

public class AnimateInRealTime : MonoBehaviour {

	private float normalizedTime = 0;
	private float length = 0;

	public bool play = true;

	private float startTime = -1;

	// Use this for initialization
	void Start () {
		foreach (AnimationState state in animation) {
			// Length is the longest clip, so a normalized time of 1 means the longest clip has
			// finished.
			length = Mathf.Max(length, state.length);
		}
	}

	public void Reset() {
		startTime = -1;
	}

	public float GetNormalizedTime() {
		return normalizedTime;
	}

	// Update is called once per frame
	void Update () {
		
		if (play) {
			// A startTime of -1 marks an unstarted clock, and the first active frame records the
			// start.
			if (gameObject.active && startTime==-1) {
				startTime = Time.realtimeSinceStartup;
			}
			animation.Stop();

			// Example: 1.5 s of real time with a 3 s longest clip gives 0.5.
			normalizedTime = (Time.realtimeSinceStartup-startTime)/length;
			foreach (AnimationState state in animation) {
				state.normalizedTime = normalizedTime;
			}
			animation.Play();
		}
	}
}
