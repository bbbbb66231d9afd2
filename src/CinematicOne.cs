/*
 * Plays the camera's music on the first frame, keeps the light off until bringInLightAt seconds
 * after Start, and plays secondSong once at 49 seconds.
 */
using UnityEngine;

public class CinematicOne : MonoBehaviour {
	
	public AudioClip secondSong;
	
	private float startTime;
	private bool started = false;
	private bool didPlaySecondSong = false;

	public Light light;
	public float bringInLightAt;
	
	// Use this for initialization
	void Start () {
		// timeScale persists across scenes, so this resets it for the timings below.
		Time.timeScale = 1;
		startTime = Time.time;
	}
	
	void Update() {
		
		
		if (!started) {
			Camera.mainCamera.audio.Play();
			started = true;
		}
		
		if (Time.time - startTime >= bringInLightAt) {
			light.enabled = true;
		} else {
			light.enabled = false;
		}
		
		if (!didPlaySecondSong && Time.time - startTime >= 49) {
			didPlaySecondSong = true;
			Camera.mainCamera.audio.PlayOneShot(secondSong);	
		}
	}
}
