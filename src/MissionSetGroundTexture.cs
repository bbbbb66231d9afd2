/*
 * Sets the ground renderer's texture once, on the first Update rather than at startup.
 */
using UnityEngine;

public class MissionSetGroundTexture : MonoBehaviour {
	
	public Renderer ground;
	public Texture groundTexture;
	private bool done;
	
	private void Update () {
		if (!done) {
			done = true;
			ground.renderer.material.mainTexture = groundTexture;
		}
	}
}
