/*
 * Runs a timed cutscene: music starts on the first frame, bulgha plays once at 30 seconds at 0.02
 * normalized speed, the fade plays fadeinslow once at 74 seconds, and the light is on only from
 * bringInLightAt.
 */
using UnityEngine;

public class CinematicTwo : MonoBehaviour {
	
	private float startTime;
	private bool started = false;

	public Light light;
	public float bringInLightAt;
	
	public Animation bulgha;
	private bool bulghaPoint = false;
	
	public Animation fade;
	private bool faded = false;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		startTime = Time.time;
	}
	
	void Update() {
		
		if (!started) {
			Camera.mainCamera.audio.Play();
			started = true;
		}
		
		if (Time.time - startTime > 30 && !bulghaPoint) {
			bulghaPoint = true;
			bulgha.Play();
			foreach (AnimationState state in bulgha) {
				state.normalizedSpeed = 0.02f;
			}
		}
		
		if (!faded && Time.time - startTime > 74 ) {
			faded = true;
			fade.Play("fadeinslow");	
		}
		
		if (Time.time - startTime >= bringInLightAt) {
			light.enabled = true;
		} else {
			light.enabled = false;
		}
	}
}
