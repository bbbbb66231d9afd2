/*
 * Receives the player's answer when ConfirmScreenScript's panel is confirmed or declined.
 */
using UnityEngine;

public abstract class ConfirmScreenCaller : MonoBehaviour {
	public abstract void Confirmed();
	public abstract void Declined();
}
