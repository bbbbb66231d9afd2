/*
 * Damages the first HealthScript it enters whose player flag is false, as long as hitAmount is
 * above zero. If that hit returns no ragdoll and the target has a torso, the charge sticks to the
 * torso and runs a timed sequence. At 0.5 seconds it plays the explode particles and animation;
 * 0.5 seconds later it plays a sound, releases the disappear particles and hits the target again
 * for 5 with an explosion force. explodeAt and hitAt are infinite while their stage is not
 * scheduled. If the object is destroyed before that second stage, OnDestroy still releases the
 * disappear particles.
 */
using UnityEngine;

public class HallowChargeSwordAttach : MonoBehaviour {

	public float hitAmount = 0.0f;
	
	public AudioClip hitSound = null;
	public AudioClip explodeSound = null;
	
	public ParticleSystem[] dissapearExplode;
	public ParticleSystem[] toExplode;
	
	private bool didHit = false;
	public bool DidHit(){return didHit;}
	
	private bool done = false;

	private HealthScript toHit = null;
	
	private bool didExplode = false;
	
	private float explodeAt = float.PositiveInfinity;
	private float hitAt = float.PositiveInfinity;

	void Update()
	{
		if (Time.time > explodeAt)
		{
			explodeAt = float.PositiveInfinity;
			//Explode
			foreach (ParticleSystem ps in toExplode)
			{
				// A short Simulate step before Play starts each system already in motion.
				ps.Simulate(0.005f);
				ps.Play();
			}
			
			animation.Play();
			
			// Schedules the second stage; explodeAt was reset to infinity above, so this branch
			// runs only once.
			hitAt = Time.time + 0.5f;
		}
		else if (Time.time > hitAt)
		{
			if (explodeSound && audio)
			{
				audio.pitch = Random.Range(0.8f, 1.2f);
				audio.PlayOneShot(explodeSound);
			}
			hitAt = float.PositiveInfinity;
			didExplode = true;
			
			foreach (ParticleSystem ps in dissapearExplode)
			{
				// Unparenting lets the particles outlive this object; each one is removed after 1
				// second.
				ps.transform.parent = null;
				Destroy(ps.gameObject, 1.0f);
				ps.Simulate(0.005f);
				ps.Play ();
			}
			
			// toHit is set only when the charge stuck to a torso, so a charge that never stuck
			// deals no second hit.
			if (toHit){
				transform.parent = null;
				Destroy (gameObject, 1.0f);
				//We are done.
				RagdollScript ragScript = toHit.Hit(5.0f, 0, -1);
				if (ragScript)
				{
					ragScript.torso.AddExplosionForce(20000.0f, transform.position, 10.0f);	
				}
			}
		}
	}
	
	void OnDestroy(){
		if (!didExplode)
		{
			foreach (ParticleSystem ps in dissapearExplode)
			{
				if (ps && ps.transform && ps.transform.parent)
				{
					ps.transform.parent = null;
					Destroy(ps.gameObject, 1.0f);
					ps.Simulate(0.005f);
					ps.Play ();
				}
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		// Once it is stuck and counting down, later triggers are ignored.
		if (explodeAt != float.PositiveInfinity)
			return;
		
		HealthScript h = other.gameObject.GetComponent<HealthScript>();
		if (h && h.player == false && hitAmount > 0.0f)
		{
			didHit = true;
			RagdollScript rs = h.Hit(hitAmount, 0, -1);
			
			if (hitSound)
			{
				audio.pitch = Random.Range(0.8f, 1.2f);
				audio.PlayOneShot(hitSound);
			}
			
			// The charge sticks only when no ragdoll came back. Removing the collider stops any
			// further trigger hits.
			if (!rs)
			{
				done = true;
				Destroy(collider);
				if (h.ubp && h.ubp.GetTorso())
				{
					toHit = h;
					transform.parent = h.ubp.GetTorso().transform;
					explodeAt = Time.time + 0.5f;
				}
			}
		}
	}
}
