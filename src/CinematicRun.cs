/*
 * Scripts one character: it repeats animation 5 until a random moment in its first 5 seconds, then
 * switches once to a stagger animation (11 under a parent named Slayer, else 1). Between 8 and 9.5
 * seconds it plays one hit animation. If dieAfter is positive, it kills the character through
 * HealthScript and flings the ragdoll torso.
 */
using UnityEngine;

public class CinematicRun : MonoBehaviour {

	public float speed;
	
	public bool move = true;
	private bool done = false;
	private bool hitDone = false;
	private float randomTime;
	private float randomHit;
	
	public float dieAfter;
	
	public Animation stagger;
	public float dieStrength;

	// Use this for initialization
	void Start () {
		randomTime = Time.time + Random.value * 5;
		randomHit = Time.time + Random.value * 1.5f + 8;
		if (dieAfter > 0) {
			// Turns the relative delay into an absolute time, so values set before Start count
			// from Start.
			dieAfter += Time.time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!done) {
			if (Time.time > randomTime) {
				if (stagger.gameObject.transform.parent.name == "Slayer") {
					stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(11);
				} else {
					stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(1);
				}
				done = true;
			} else if (!done) {
				stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(5);
			}
		}
		
		if (!hitDone && Time.time > randomHit) {
			// enemyType 1 takes precedence over the Slayer parent check.
			if (GetComponent<HealthScript>().enemyType == 1) {
				stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(6);
			} else if (stagger.gameObject.transform.parent.name == "Slayer") {
				stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(9);
			} else {
				stagger.gameObject.GetComponent<UpperBodyPhysics>().StartNewAnimation(3);
			}
			hitDone = true;
		}
		
		// dieAfter counts from Start, and zero or negative disables the death.
		if (dieAfter > 0 && Time.time > dieAfter) {
			// die
			RagdollScript ragdoll = GetComponent<HealthScript>().Hit(1000, 0, -1);
			Destroy(ragdoll.audio);
			ragdoll.torso.AddForce(new Vector3(-(Random.value - 0.2f), Random.value + 1, (Random.value - .5f)) * dieStrength);
			// Disabling stops Update, so the death runs once.
			this.enabled = false;
		}
		
		if (move) {
			if (transform.position.x < -10) {
			}
		}
	}
}
