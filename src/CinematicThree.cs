/*
 * Runs a timed intro: Start halves the bulgha animation speed and brings in the start cards.
 * Update starts the music on its first frame, stops the cloud particles after stopCloudAt seconds,
 * toggles the light at bringInLightAt, removes bulgha's parent after 10 seconds and plays
 * secondSong once at 49 seconds.
 */
using UnityEngine;

public class CinematicThree : MonoBehaviour {
	
	public AudioClip secondSong;
	
	private float startTime;
	private bool started = false;
	private bool didPlaySecondSong = false;

	public Light light;
	public float bringInLightAt;
	
	public Animation bulgha;
	
	public UIInteractivePanel[] startCards;
	public float stopCloudAt = 27;
	public ParticleSystem ps;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		startTime = Time.time;
		
		foreach (AnimationState state in bulgha) {
			state.normalizedSpeed = 0.5f;
		}
		
		foreach (UIInteractivePanel p in startCards) {
			p.BringIn();
		}
	}
	
	void Update() {
		if (Time.time - startTime > stopCloudAt && ps) {
			ps.Stop();	
		}
		
		if (!started) {
			Camera.mainCamera.audio.Play();
			started = true;
		}
		
		if (Time.time - startTime >= bringInLightAt) {
			light.enabled = true;
		} else {
			light.enabled = false;
		}
		
		// After Destroy, bulgha tests false, so the parent is removed once.
		if (bulgha && Time.time - startTime > 10) {
			Destroy(bulgha.transform.parent.gameObject);
		}
		
		if (!didPlaySecondSong && Time.time - startTime >= 49) {
			didPlaySecondSong = true;
			Camera.mainCamera.audio.PlayOneShot(secondSong);	
		}
	}
}
