using UnityEngine;

public class PhysicalHurtObject : MonoBehaviour {
	public float minVelocity;
	public float hitAmount;

	public float releaseAfter;
	public bool hitOnce;
	public bool stickTo;
	public bool attachOnKill;

	public AudioClip hitSound;

	private bool didHit = false;

	public Transform attachPosition;
	private Rigidbody toAttach;

	private float releaseAtTime;

	void OnCollisionEnter(Collision other) {
		if(other.collider.tag == "Ground") {
			if(!didHit && hitSound && audio) {
				audio.PlayOneShot(hitSound);
			}
			didHit = true;
		}
	}

	void OnTriggerEnter(Collider other) {
		// didHit is set before the velocity check, so with hitOnce a slow first touch still uses
		// up the one hit.
		if(didHit && hitOnce)
			return;
		didHit = true;
		HealthScript hs = other.gameObject.GetComponent<HealthScript>();
		if(hs && !hs.player) {
			if(rigidbody && minVelocity > 0) {
				if(rigidbody.velocity.magnitude < minVelocity)
					return;
			}
			if(hitAmount > 0) {
				RagdollScript rs = hs.Hit(hitAmount, 0, -1);
				// A kill with attachOnKill carries the torso until releaseAfter seconds pass, and
				// its speed trails are cleared.
				if(attachOnKill && rs && rs.torso.rigidbody) {
					toAttach = rs.torso.rigidbody;
					releaseAtTime = Time.time + releaseAfter;
					CharacterSpeedTrails[] trails = rs.torso.rigidbody.GetComponentsInChildren<CharacterSpeedTrails>();

                    for(int i = 0; i < trails.Length; i++) {
						trails[i].SetMaterial(null);
					}
				}	
			}
			else {
				//apply a small force since we don't actually kill them
				other.GetComponentInChildren<UpperBodyPhysics>().StartNewAnimation(UpperBodyPhysics.RAGDOLL, 1f, true);
			}
		}
	}

	void FixedUpdate() {
		//if we are still holding on to something, make it a trigger
		//when we stop, add the collider back
		if(toAttach) {
			// While something is held, the collider is a trigger so the carried body does not push
			// against it.
			collider.isTrigger = true;
		}
		else {
			collider.isTrigger = false;
		}
	
		if(attachOnKill && toAttach && toAttach.collider && Time.time < releaseAtTime) {
			Vector3 v = attachPosition.position - toAttach.position;
			
			// Target velocity covers the gap in about half a step; the force then gives the
			// change from the current velocity in one step.
			Vector3 velo = 2 * v / Time.deltaTime;
			
			Vector3 accel = (velo - toAttach.velocity) / Time.deltaTime;
			
			float accelMagnitude = accel.magnitude;
			
			toAttach.AddForce(toAttach.mass * accel.normalized * accelMagnitude);
		}
		else if(toAttach) { //at the end
			// Past the release time, or once the body has lost its collider, it is let go.
			toAttach = null;
		}

	}
}
