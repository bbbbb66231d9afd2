/*
 * A projectile that sticks to a non-player target and explodes on a timer. When it hits a
 * BodyPart-layer collider, it finds the nearest HealthScript above the hit collider, ignores that
 * body's colliders, parents itself to the hit part, freezes its physics and sets explodeAt. Update
 * shows a warning effect half a second early. At explodeAt it deals hurtAmount through Hit, shakes
 * the camera and pushes any ragdoll returned. When AddedToRagdoll is called while armed, it plays
 * an effect at the player instead and removes the bomb.
 */
using UnityEngine;

public class StickyBombScript : AddToRagdollOnKill
{
	public float hurtAmount;
	public int hurtType = -2;
	
	public float explodeAfter;
	public bool pointAt = false;
	
	HealthScript attachedTo;
	
	public ParticleSystem colliding;
	
	public GameObject explodeDead;
	public GameObject explosionParticle;
	
	/// <summary>
	/// PositiveInfinity means unarmed; OnCollisionEnter arms it, and Update and AddedToRagdoll both
	/// compare against it.
	/// </summary>
	float explodeAt = float.PositiveInfinity;
	
	public float animSpeedStart = 1.0f;
	public float animSpeedExploding = 1.0f;
	
	public Animation toChange;
	
	// Use this for initialization
	protected void Start() 
	{
		if (toChange)
		{
			foreach (AnimationState state in toChange.animation)
			{
				state.normalizedSpeed = animSpeedStart;
			}
		}
	}
	
	protected void OnCollisionEnter(Collision collision)
	{
		// A stuck bomb is kinematic, so this skips every contact after attaching.
		if (rigidbody.isKinematic)
			return;
		
		if (!collider.enabled || !collision.collider.enabled)
			return;
		
		if (colliding)
		{
			colliding.Play();
		}
		
		HealthScript health = null;
		
		// Climbs the parent chain. If the top is reached with no HealthScript, the collision is
		// dropped, so health is non-null below.
		GameObject current = collision.collider.gameObject;
		while (current != null)
		{
			HealthScript found = current.GetComponent<HealthScript>();
			if (found)
			{
				health = found;
				break;
			}
			
			if (!current.transform.parent)
				return;
			
			current = current.transform.parent.gameObject;
		}
		
		if (health.gameObject.tag == "Player")
			return;
		
		// Only body parts take the bomb; other hits just play the collision particles.
		if (collision.gameObject.layer == LayerMask.NameToLayer("BodyPart"))
		{
			// this is for the sniper
			foreach (Collider c in health.GetComponentsInChildren<Collider>())
			{
				if (c.enabled)
					Physics.IgnoreCollision(collider, c);
			}
			
			transform.parent = collision.gameObject.transform;
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			collider.enabled = false;
			
			// Arms the fuse; Update detonates once Time.time passes this value.
			explodeAt = Time.time + explodeAfter;
			attachedTo = health;
			
			if (pointAt)
			{
				rigidbody.MoveRotation(Quaternion.LookRotation(collision.gameObject.transform.position - transform.position, transform.TransformDirection(Vector3.right)));
			}
			
			if (toChange)
			{
				foreach (AnimationState state in toChange.animation)
				{
					state.normalizedSpeed = animSpeedExploding;
				}
			}
			
		}
	}
	protected void OnCollisionExit(Collision collisionInfo)
	{
		if (colliding)
		{
			colliding.Stop();
		}
	}
	
	
	public override void AddedToRagdoll(RagdollScript ragdoll)
	{
		// Only an armed bomb reacts; an unattached one is left as it is.
		if (explodeAt != float.PositiveInfinity)
		{
			if (tempExplode)
				Destroy(tempExplode);
			
			dead = ragdoll;
			// Zeroes the motion of non-kinematic ragdoll parts so that the single 25000 push along
			// +x on the torso drives the body.
			foreach (Rigidbody rb in dead.torso.gameObject.GetComponentsInChildren<Rigidbody>())
			{
				if (rb.isKinematic) // if somewhat kinematic, dont move it (should be fine)
					continue;
				
				if (rb.collider) // disable collisions so they dont flip out or shoot off the ground
				{
					rb.gameObject.layer = LayerMask.NameToLayer("NoWeapon");
				}
				
				rb.velocity = Vector3.zero;
				rb.angularVelocity = Vector3.zero;
				
			}
			dead.torso.AddForce(new Vector3(25000, 0, 0));
			
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			// The effect spawns 1.5 units above the player, is parented so it follows, and is
			// removed after 2 seconds.
			GameObject blast = (GameObject) Object.Instantiate(explodeDead.gameObject, player.transform.position + Vector3.up * 1.5f, Quaternion.identity);
			blast.transform.parent = player.transform;
			Destroy(blast, 2);
			Destroy(gameObject);
		}
	}
	
	RagdollScript dead;
	GameObject tempExplode;
	bool didExplode;
	
	// Update is called once per frame
	void Update () 
	{
		if (!dead)
		{
			// If the parent part is gone, the bomb drops its target and becomes a free physics
			// body again.
			if (!transform.parent)
			{
				attachedTo = null;
				rigidbody.isKinematic = false;
				rigidbody.detectCollisions = true;
				collider.enabled = true;
			}
			
			// The warning effect starts 0.5 s before the fuse ends, only once, and is moved with
			// the bomb on later frames.
			if (!didExplode && Time.time > explodeAt - 0.5f)
			{
				didExplode = true;
				tempExplode = (GameObject) Object.Instantiate(explosionParticle.gameObject, transform.position, Quaternion.identity);
				Destroy(tempExplode, 2);
			}
			else if (tempExplode)
			{
				tempExplode.transform.position = transform.position;
			}
			
			if (Time.time > explodeAt)
			{
				// Without a target the bomb stays armed past the fuse and does not detonate.
				if (attachedTo)
				{
					explodeAt = float.PositiveInfinity;
					
					RagdollScript r = attachedTo.Hit(hurtAmount, 0, hurtType);
					Camera.mainCamera.GetComponent<CameraShake>().Shake(0.2f, 0.5f);
					// When Hit returns a ragdoll, its torso gets an explosion force of 50000 from
					// the bomb's position, with radius 10.
					if (r)
					{
						r.torso.AddExplosionForce(50000, transform.position, 10);
					}
					Destroy(gameObject);
				}
			}
		}
	}
}
