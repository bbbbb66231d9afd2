/*
 * Removes its own game object on the first frame Update runs.
 */
using UnityEngine;

public class PreloadDestroyScript : MonoBehaviour {

	void Update () {
		Destroy (gameObject);
	}
}
