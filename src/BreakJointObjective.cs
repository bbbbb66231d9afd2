/*
 * Objective that stays complete from the moment Unity reports that a joint on this object broke.
 */
using UnityEngine;

public class BreakJointObjective : BasicObjective {
	private bool broken;
	public override bool Completed () {
		return broken;
	}
	
	void OnJointBreak(float breakForce) {
		broken = true;
	}
}
