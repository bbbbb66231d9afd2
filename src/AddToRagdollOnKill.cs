/*
 * Abstract base whose subclasses react when added to a ragdoll.
 */
using UnityEngine;

public abstract class AddToRagdollOnKill : MonoBehaviour {

	public abstract void AddedToRagdoll(RagdollScript ragdoll);
	
}
