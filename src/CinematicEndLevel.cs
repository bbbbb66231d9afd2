/*
 * Watches a set of objectives each frame and, once all report completion, runs the mission-end
 * sequence. Complete records progress and the next mission, sets and locks the time-slow speed,
 * plays the listed animations, particles and sounds, and schedules the scene change and fade-in
 * card. Until Complete runs, the infinite deadline fields keep Update's transition, pause and
 * fade-in checks from firing. After it runs, Update keeps reapplying the speed and, when doPause
 * is set, pauses pauseAfter real seconds later.
 */
using UnityEngine;

public class CinematicEndLevel : MonoBehaviour {
	public MissionScript mission;
	
	public BasicObjective[] objectives;
	public Animation[] toPlayOnComplete;
	public ParticleSystem[] toEmit;
	public GameObject[] toDeactivate;
	public AudioClip[] soundsToPlay;
	
	public Texture fadeInTexture;
	public Renderer fadeIn;
	public AnimationClip fadeInCardAnim;
	
	public float startNextLevelAfter;
	private float transitionAt = Mathf.Infinity;
	private float realTimeTransitionAt;
	public float pauseAfter;
	private float pauseAt = Mathf.Infinity;
	public string nextScene;
	public int nextMissionNumber;
	public float timeSlow;
	public float fadeInDelay;
	private float fadeInAt = Mathf.Infinity;
	
	private bool completed = false;
	private bool didFadeIn = false;
	
	public bool doPause = false;
	
	void Update () {
		if (!completed) {
			bool allCompleted = true;
			// With an empty objectives array allCompleted stays true, so Complete runs on the
			// first frame.
			foreach (BasicObjective o in objectives) {
				allCompleted &= o.Completed();
			}
			if (allCompleted) {
				Complete();	
			}
		} else {
			
		
		if (doPause && pauseAt == Mathf.Infinity)
		{
			pauseAt = Time.realtimeSinceStartup + pauseAfter;
		}
			
		TimeSlowManager.GetTimeSlowManager().UnLock();
			
		TimeSlowManager.GetTimeSlowManager().SetSpeed(timeSlow);
			
		TimeSlowManager.GetTimeSlowManager().Lock();
		}
		
		// Both clocks must pass; before Complete, transitionAt is infinite, so this never fires.
		if (Time.time > transitionAt && Time.realtimeSinceStartup > realTimeTransitionAt){
			PlayerPrefs.SetString("toLoad",nextScene);
			Application.LoadLevel("loadingscene");
		}
		
		if (Time.realtimeSinceStartup >= pauseAt)
		{
			TimeSlowManager.GetTimeSlowManager().Pause();
		}
		
		if (completed && !didFadeIn && Time.time > fadeInAt && fadeIn && fadeInCardAnim) {
			didFadeIn = true;
			if (fadeInTexture) {
				fadeIn.material.mainTexture = fadeInTexture;	
			}
			fadeIn.renderer.enabled = true;
			fadeIn.animation.Stop();
			fadeIn.animation.Play("fadein_superfast");
		}
	}
	
	public void Complete() {
	
		completed = true;
		
		
		
		// signal that we should show the map fx as we come in.
		PlayerPrefs.SetInt("enableMapTrail", 1);
		
		//disable spinning music jazz and play results music
		Camera.mainCamera.audio.Stop();
		
		// Progress only advances when this mission equals the stored maximum: a stored 4 with
		// mission 4 becomes 5, while mission 2 leaves it at 4.
		int maxLevelCompleted = JCloudData.GetIntMax("lastMission", 1);
		if (mission.missionNumber == maxLevelCompleted) {
			JCloudData.SetInt("lastMission", maxLevelCompleted + 1);
		}
		
		PlayerPrefs.SetInt("currentMission", nextMissionNumber);
		
		TimeSlowManager.GetTimeSlowManager().UnLock();
		
		TimeSlowManager.GetTimeSlowManager().SetSpeed(timeSlow);
		
		TimeSlowManager.GetTimeSlowManager().Lock();
		
		foreach (Animation a in toPlayOnComplete) {
			a.Play();
		}
		
		foreach (ParticleSystem p in toEmit) {
			p.Play();
		}
		
		foreach(AudioClip a in soundsToPlay) {
			Camera.mainCamera.audio.PlayOneShot(a);	
		}
		
		realTimeTransitionAt = Time.realtimeSinceStartup + startNextLevelAfter;
		// Game-time deadlines are scaled by timeSlow: startNextLevelAfter 3 with timeSlow 0.5
		// gives 1.5 game seconds, while the real-time deadline stays 3 seconds.
		transitionAt = Time.time + startNextLevelAfter * timeSlow;
		fadeInAt = Time.time + fadeInDelay * timeSlow;
		
	}
}
