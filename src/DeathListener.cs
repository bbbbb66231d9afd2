/*
 * Base for components told of a ragdoll's death, its swipe type and name.
 */
using UnityEngine;

public abstract class DeathListener : MonoBehaviour {
	public abstract void OnBeingDead(RagdollScript being, int swipeType, string name);
}
