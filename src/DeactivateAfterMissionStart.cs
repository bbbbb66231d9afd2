/*
 * Deactivates this object and its children in the first LateUpdate, after that frame's Updates.
 */
using UnityEngine;

public class DeactivateAfterMissionStart : MonoBehaviour {
	private bool didDeactivate = false;
	
	void LateUpdate() {
		if (!didDeactivate) {
			didDeactivate = true;
			gameObject.SetActiveRecursively(false);
		}
	}
}
