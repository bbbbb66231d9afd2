/*
 * Completes as an objective when a sword held by an object named Player strikes the skull.
 * Particles play at once, and 0.2 seconds later FixedUpdate swaps the skull for the broken prefab
 * and blasts its pieces apart. From the hit on, LateUpdate eases the main camera toward a fixed
 * local pose.
 */
using UnityEngine;

public class EelCaveSkullExplode : BasicObjective {
	public GameObject skull;
	public GameObject broken;
	public ParticleSystem explode;
	
	private bool completed = false;
	private bool hit = false;
	private float doneAt = Mathf.Infinity;
	
	void OnCollisionEnter(Collision collision) {
		if (hit) {
			return;	
		}
		SwordFollowerScript sword = SwordDescription.GetSwordHolderFromCollider(collision.collider);
		if (sword && sword.owner && sword.owner.name == "Player") {
			hit = true;
			doneAt = Time.time + 0.2f;
			completed = true;
			explode.Play();
		}
	}
	
	void FixedUpdate() {
		if (completed ) {
			if (Time.time > doneAt) {
				// Resetting the deadline makes the swap run once.
				doneAt = Mathf.Infinity;
				GameObject g = (GameObject) Instantiate(broken, skull.transform.position, skull.transform.rotation);
				g.transform.parent = transform;
				g.transform.localScale = skull.transform.localScale;
				foreach (Rigidbody r in g.GetComponentsInChildren<Rigidbody>()) {
					// Explodes the broken skull's pieces from where the original skull stood.
					r.AddExplosionForce(1000, skull.transform.position, 100);
				}
				Destroy(skull);
			} else if (Time.time > doneAt - 0.15f) {
			}
		}
	}
	
	void LateUpdate() {
		if (hit) {
			// A factor of deltaTime times 10 covers about a sixth of the remaining gap per frame
			// at 60 fps.
			Camera.mainCamera.transform.localPosition = Vector3.Slerp(Camera.mainCamera.transform.localPosition, new Vector3(-65.5343f, -21.30682f, 47.66088f), Time.deltaTime * 10);
			Camera.mainCamera.transform.localRotation = Quaternion.Lerp(Camera.mainCamera.transform.localRotation, Quaternion.Euler(new Vector3(-5.272217f, 43.11533f, -0.339035f)), Time.deltaTime * 10);
		}
	}
	
	public override bool Completed () {
		return completed;
	}
}
