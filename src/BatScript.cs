/*
 * Holds references to a movement animation and a sticky bomb script.
 */
using UnityEngine;

public class BatScript : MonoBehaviour {

	public Animation movementAnimation;

	public StickyBombScript sticky;
	
	
}
