/*
 * Ties a tower to a spawned creature with a physics rope and breaks the tower once the spawn point
 * is used up. Update waits for the spawn point to activate and registers as death listener on the
 * first spawned object that has a HealthScript. FixedUpdate then wakes the rope and pins its end
 * to that creature's upper spine. On depletion, the tower's rigidbodies are released, its effects
 * stop and time slows to 0.3 for one second. When the creature dies, the rope moves to its torso
 * and is destroyed 8 seconds later.
 */
using UnityEngine;

public class WizardTowerBreakScript : DeathListener {
	
	public GameObject rope;
	public Rigidbody ropeEnd;
	public SpawnPointScript toDeplete;
	public AudioClip breakSound;
	
	private bool broken, hascreature, attachedRope;
	private GameObject creature;
	private bool started;
	private float continueTimeAt = Mathf.Infinity;
	
	// Use this for initialization
	void Start () {
		// Rope bodies stay kinematic, non-colliding and asleep until a creature is attached.
		foreach (Rigidbody body in rope.GetComponentsInChildren<Rigidbody>()) {
			body.detectCollisions = false;
			body.isKinematic = true;
			body.Sleep();
		}
	}
	
	private void FixedUpdate () {
		// Attaches only once, and only after the creature has an upper spine rigidbody.
		if (hascreature && !attachedRope && creature && creature.GetComponentInChildren<UpperBodyPhysics>()) {
			Rigidbody spine = creature.GetComponentInChildren<UpperBodyPhysics>().GetUpperSpine();
			if (spine) {
				attachedRope = true;
				if (rope) {
					foreach (Rigidbody body in rope.GetComponentsInChildren<Rigidbody>()) {
						body.detectCollisions = true;
						body.isKinematic = false;
						body.WakeUp();
					}
					ropeEnd.transform.position = spine.transform.position;
					ropeEnd.gameObject.AddComponent<FixedJoint>();
					ropeEnd.gameObject.GetComponent<FixedJoint>().connectedBody = spine;
				}
			}
		}
	}
	
	public bool Broken () {
		return broken;
	}
	
	// Update is called once per frame
	void Update () {
		if (!started) {
			if (toDeplete.active) {
				started = true;
			} else {
				return;
			}
		}
		if (!hascreature) {
			// Only the first spawned object carrying a HealthScript is tracked.
			foreach (GameObject spawn in toDeplete.GetSpawnedObjects()) {
				if (spawn.GetComponent<HealthScript>()) {
					spawn.GetComponent<HealthScript>().AddDeathListener(this);
					creature = spawn;
					hascreature = true;
					break;
				}
			}
		} else if (!broken && toDeplete.Depleted()) {
			if (audio && breakSound) {
				audio.PlayOneShot (breakSound);
			}
			broken = true;
			foreach (Rigidbody body in gameObject.GetComponentsInChildren<Rigidbody>()) {
				body.isKinematic = false;
				body.WakeUp ();
			}
			GetComponentInChildren<PyroBurst>().enabled = false;
			GetComponentInChildren<ParticleSystem>().Stop ();
			
			TimeSlowManager.GetTimeSlowManager().SetSpeed (0.3f);
			// The check below restores normal speed one second later.
			continueTimeAt = Time.time + 1;
		}
		if (Time.time > continueTimeAt) {
			continueTimeAt = Mathf.Infinity;
			TimeSlowManager.GetTimeSlowManager().SetSpeed (1);
		}
	}
	
	/// <summary>
	/// Expects the FixedJoint added in FixedUpdate to exist. A negative swipeType skips the push
	/// toward the tower.
	/// </summary>
	public override void OnBeingDead (RagdollScript being, int swipeType, string name) {
		if (being) {
			Vector3 dir = transform.position - being.torso.position;
			if (swipeType >= 0) {
				being.torso.AddForce(dir.normalized * 50000);
			}
			ropeEnd.gameObject.GetComponent<FixedJoint>().connectedBody = being.torso;
			if (rope) {
				Destroy (rope, 8);
			}
		}
	}
}
