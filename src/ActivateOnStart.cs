/*
 * Turns this object's renderer on once, when the component starts.
 */
using UnityEngine;

public class ActivateOnStart : MonoBehaviour {

	void Start () {
		renderer.enabled = true;
	}
	
}
