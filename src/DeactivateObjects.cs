/*
 * Deactivates each listed object and its children on Awake.
 */
using UnityEngine;

public class DeactivateObjects : MonoBehaviour {
	public GameObject[] toDeactivate;
	void Awake() {
		foreach (GameObject obj in toDeactivate) {
			obj.SetActiveRecursively(false);
		}
	}
}
