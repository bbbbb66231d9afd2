/*
 * Each frame, shows the renderer only while its animation is playing.
 */
using UnityEngine;

public class DisableRendererOnAnimationStop : MonoBehaviour {
	void Update() {
		renderer.enabled = animation.isPlaying;
	}
}
