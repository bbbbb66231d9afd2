using UnityEngine;

/// <summary>
/// Keeps an object hidden until the game is first unpaused.
/// </summary>
public class ActivateOnGameStart : MonoBehaviour {
	
	public GameObject toActivate;
	
	private bool didEnable;
	private GameObject player;
	
	// Use this for initialization
	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
	    toActivate.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!didEnable) {
			if (!TimeSlowManager.GetTimeSlowManager().IsPaused()) {
				// Latched, so pausing later does not hide the object again.
				didEnable = true;
				toActivate.SetActiveRecursively(true);
			}
		}
	}
}
