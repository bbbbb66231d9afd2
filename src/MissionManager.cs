/*
 * Resets the game by spawning a copy of this object and then destroying the original.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {
	public MissionManager() {
	}
	
	public void ResetGame() {
		Instantiate(gameObject);
		Destroy(gameObject);
	}
}
