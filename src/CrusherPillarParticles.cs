/*
 * Drag particles run while touching Ground and stop on leaving it or when speed drops below about
 * 4.47 (squared 20). Hit particles play on contact if there is no owner or its owner is swiping.
 */
using UnityEngine;

public class CrusherPillarParticles : MonoBehaviour {
	public ParticleSystem drag;
	public ParticleSystem hit;
	
	public SwordDescription owner;
	
	void OnCollisionEnter(Collision other) {
		OnTriggerEnter(other.collider);
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Ground") {
			drag.Play();
			if (!owner || (owner && owner.owner && owner.owner.IsSwiping())) {
				hit.Play();
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Ground") {
			drag.Stop();
		}
	}
	
	void Update() {
		if (rigidbody) {
			if (rigidbody.velocity.sqrMagnitude < 20) {
				drag.Stop();
			}
		}
	}
}
