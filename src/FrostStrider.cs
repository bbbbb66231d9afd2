/*
 * Loops a walk: whenever the animation stops, the creature steps forward by delta times its x
 * scale and replays FrostStriderWalk.
 */
using UnityEngine;

public class FrostStrider : MonoBehaviour {
	public float delta;
	
	public Transform leftFoot;
	public Transform rightFoot;
	
	public ParticleSystem leftPS;
	public ParticleSystem rightPS;
	
	public bool showFootParticles = true;
	
	void Update() {
		if (!animation.isPlaying) {
			transform.Translate(Vector3.forward * delta * transform.localScale.x);
			animation.Play("FrostStriderWalk");
		}
		
		// The left system's active state gates both feet.
		if (leftPS.gameObject.active && showFootParticles) {
			if (leftFoot.position.y - transform.position.y < 1.8f) {
				leftPS.Play();
			} else {
				leftPS.Stop();
			}
			if (rightFoot.position.y - transform.position.y < 0.8f) {
				rightPS.Play();
			} else {
				rightPS.Stop();
			}
		}
	}
}
