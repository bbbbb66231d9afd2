/*
 * Shatters the frozen warrior on the first player sword hit made during a Swing or
 * ThrownswingRight animation. Child rigidbodies become non-kinematic, are pushed from
 * explosionCenter and are destroyed after 1 to 2 seconds. A sound plays, and an iceBuddy appears 2
 * units left of the player for 2 seconds.
 */
using UnityEngine;

public class DithFrozenWarrior : MonoBehaviour {
	public GameObject iceBuddy;
	public Transform explosionCenter;
	public AudioClip explodeSound;
	private bool hit = false;
	private bool done = false;
	void OnTriggerEnter(Collider other) {
		if (hit) {
			return;
		}
		
		SwordFollowerScript follower = SwordDescription.GetSwordHolderFromCollider(other);
		
		if (follower && follower.owner && follower.owner.tag == "Player") {
			// Other animations leave hit false, so a later swing can still shatter it.
			if (follower.bodyRig.GetAnimation() == (int)RigAnimations.Swing || follower.bodyRig.GetAnimation() == (int)RigAnimations.ThrownswingRight) {
				hit = true;
				Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody r in rigidbodies) {
					r.isKinematic = false;
					r.WakeUp();
					r.AddExplosionForce(1, explosionCenter.transform.position, 5);
					Destroy(r.gameObject, Random.Range(1f, 2f));
				}
				audio.pitch = Random.Range(0.9f, 1.1f);
				audio.PlayOneShot(explodeSound);
				
				Destroy(Instantiate(iceBuddy, follower.owner.transform.position - Vector3.right * 2, follower.owner.transform.rotation), 2);
			}
		}
	}
}
