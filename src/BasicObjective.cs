/*
 * Base class for mission goals; each subclass reports through Completed whether its condition
 * holds right now.
 */
using UnityEngine;

public abstract class BasicObjective : MonoBehaviour {
	
	public abstract bool Completed ();
}
