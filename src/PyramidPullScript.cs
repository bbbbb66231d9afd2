/*
 * Pulls each non-kinematic rigidbody inside the trigger toward this collider's bounds centre with
 * force scaled by its mass, then caps its speed at 20.
 */
using UnityEngine;

public class PyramidPullScript : MonoBehaviour {

	void OnTriggerStay(Collider other) {
		if (other.rigidbody && !other.rigidbody.isKinematic) {
			Vector3 dir = collider.bounds.center - other.rigidbody.position;
			other.rigidbody.AddForce (5000*dir*other.rigidbody.mass*Time.deltaTime);
			other.rigidbody.velocity = other.rigidbody.velocity.normalized * Mathf.Min (other.rigidbody.velocity.magnitude, 20);
			if (other.rigidbody.name == "root") {
			}
		}
	}
}
