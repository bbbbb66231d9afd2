/*
 * Objective that is complete once the object tagged Player is at or past this object's x position.
 */
using UnityEngine;

public class ReachPositionObjective : BasicObjective {
	
	private GameObject player;
	
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	public override bool Completed () {
		return player.transform.position.x >= transform.position.x;
	}
}
