using UnityEngine;

/// <summary>
/// Plays a cutscene for animationTime seconds, then loads the given level with the given mission
/// selected.
/// </summary>
public class CinematicScript : MonoBehaviour {
	public string level;
	
	public int mission;
	
	public float animationTime;
	private float startTime;

	// Use this for initialization
	void Start () {
		// Keeps the screen awake during the unattended cutscene.
		Screen.sleepTimeout = -1; // never go to sleep!!!
		startTime = Time.time;
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		float elapsed = Time.time - startTime;
			
		if (elapsed >= animationTime) {
			Done();	
		}
	}
	
	public void Done() {
		// Ignores calls within the first second, so an animationTime below 1 still waits that
		// long.
		if (Time.time - startTime > 1) {
			PlayerPrefs.SetInt("currentMission", mission);
			PlayerPrefs.SetString("toLoad", level);
			Application.LoadLevel("loadingscene");
		}
	}
	
	
}
