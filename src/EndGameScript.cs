/*
 * Stops scaled game time when any collider enters this trigger.
 */
using UnityEngine;

public class EndGameScript : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
		Time.timeScale = 0;
	}
}
