using UnityEngine;

public class Outro : MonoBehaviour {
	
	public void RestartMission () {
		Application.LoadLevel (Application.loadedLevelName);
	}
	
	/// <summary>
	/// Reloads the current scene for the next mission, whose number the results screen has
	/// already set, so this works only when both missions share that scene.
	/// </summary>
	public void StartNextMission () {
		Application.LoadLevel (Application.loadedLevelName);
	}
}
