using UnityEngine;

public class Outro : MonoBehaviour {
	
	public void RestartMission () {
		Application.LoadLevel (Application.loadedLevelName);
	}
	
	/// <summary>
	/// Reloads the current scene with the next mission number, so this works only when both
	/// missions share that scene.
	/// </summary>
	public void StartNextMission () {
		PlayerPrefs.SetInt ("currentMission", PlayerPrefs.GetInt ("currentMission") + 1);
		Application.LoadLevel (Application.loadedLevelName);
	}
}
