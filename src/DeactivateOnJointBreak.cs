/*
 * When a joint here breaks, this only untags toDeactivate; the object stays active.
 */
using UnityEngine;

public class DeactivateOnJointBreak : MonoBehaviour {
	public GameObject toDeactivate;
	
	void OnJointBreak(float breakForce) {
		toDeactivate.tag = "Untagged";
	}
}
