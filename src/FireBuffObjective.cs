/*
 * The objective counts as complete once done is set, which FireBuffTowerScript does when killed.
 */
using UnityEngine;

public class FireBuffObjective : BasicObjective
{
	public bool done = false;
	
	public override bool Completed ()
	{
		return done;
	}
}
