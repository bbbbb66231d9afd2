/*
 * Turns physics on once, on the first fixed step after this object loses its parent.
 */
using UnityEngine;

public class TrilonadeScript : MonoBehaviour {
    bool disconnected;

	void FixedUpdate () {
        if(!disconnected && transform.parent == null) {
            disconnected = true;
            rigidbody.isKinematic = false;
        }
	}
}
