/*
 * Ignores collisions with the attach part's collider; any rigidbody named root that enters is made
 * kinematic and parented here, so it moves with this object.
 */
using UnityEngine;

public class HallowChargeSwordRelease : MonoBehaviour {
	
	
	public HallowChargeSwordAttach attack;
	
	void Start () {
		Physics.IgnoreCollision(attack.collider, collider);
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.rigidbody && other.rigidbody.name == "root")
		{
			other.rigidbody.isKinematic = true;
			other.rigidbody.transform.parent = transform;
		}
	}
}
