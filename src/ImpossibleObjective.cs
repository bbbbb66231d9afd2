/*
 * Objective that never completes, so a mission holding it cannot finish through its objectives.
 */
using UnityEngine;

public class ImpossibleObjective : BasicObjective {
	
	public override bool Completed () {
		return false;
	}
}
