/*
 * Surrounds the owner with an 8-second field that slows and drains enemies and floats loose
 * rigidbodies. The clone follows the owner's parent each frame and destroys itself once the time
 * runs out. An entering enemy has its velocity halved, its trail material swapped and a forced 0.5
 * speed modifier applied, and is recorded. Each physics step inside the field damps its velocity
 * and deals 1 damage per second. Dynamic rigidbodies lose gravity while inside, and OnDestroy
 * restores gravity, trails and speed modifiers for everything recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerShield : Power {
	
	public UpperBodyPhysics owner;
	private float toAttackMaxVelo;
	private float toAttackAcc;
	private float endPowerAt;
	private bool fieldEnabled = true;
	private List<Rigidbody> affected;

	private List<HealthScript> slowed;

	public ParticleSystem explode;

	public Material trailMat;

    // Use this for initialization
    void Start()
    {
		endPowerAt = Time.time + 8;

		affected = new List<Rigidbody>();

		slowed = new List<HealthScript>();

		foreach(Animation anim in owner.swordFollower.sword.mesh.GetComponentsInChildren<Animation>())
		{
			anim.Play();
		}
    }

	void OnTriggerEnter(Collider other)
	{
		MovementScript ms = other.GetComponent<MovementScript>();
		if(ms && !ms.player)
		{
			HealthScript hs = ms.GetComponent<HealthScript>();
			// Recorded so OnDestroy can undo the trail material and speed modifier.
			slowed.Add(hs);
			ms.SetVelocity(ms.GetVelocity() / 2.0f);

			foreach(CharacterSpeedTrails trails in ms.GetComponentsInChildren<CharacterSpeedTrails>())
            {
                trails.SetMaterial(trailMat);
			}
			if (hs.ubp)
			{
				hs.ubp.SetSpeedModifier(0.5f);
				hs.ubp.forceSpeedModifier = true;
			}

			explode.Stop();
			explode.Play();
		}

		if(other.rigidbody && !other.rigidbody.isKinematic)
		{
			other.rigidbody.useGravity = false;
			// Recorded so OnDestroy can switch gravity back on.
			affected.Add(other.rigidbody);
		}
	}

	void OnTriggerStay(Collider other)
	{
		// At deltaTime 0.02 the factor is 0.96, so velocity shrinks by about 4 percent per step.
		float damping = 1 - Mathf.Max(Time.deltaTime * 2, 0);
		MovementScript ms = other.GetComponent<MovementScript>();
		if(ms && !ms.player)
		{
			ms.SetVelocity(ms.GetVelocity() * damping);
			ms.GetComponent<HealthScript>().Hit(1.0f * Time.deltaTime, 0, -2, false, false, false);
		}

		if(other.rigidbody && !other.rigidbody.isKinematic)
		{
			other.rigidbody.velocity *= damping;
			other.rigidbody.angularVelocity *= damping;
		}
	}

	void OnTriggerExit(Collider other)
	{
		MovementScript ms = other.GetComponent<MovementScript>();
		if(ms && !ms.player)
		{
			// Leaving halves velocity again; the speed modifier stays forced until OnDestroy.
			ms.SetVelocity(ms.GetVelocity() / 2.0f);

			foreach(CharacterSpeedTrails trails in ms.GetComponentsInChildren<CharacterSpeedTrails>())
            {
                trails.RevertMaterial();
			}
		}
	
		if(other.rigidbody && !other.rigidbody.isKinematic)
		{
			other.rigidbody.useGravity = true;
		}
	}

	void OnDestroy()
	{
		foreach(Rigidbody r in affected)
		{
			if(r)
			{
				r.useGravity = true;
			}
		}

		foreach(HealthScript hs in slowed)
		{
			if(hs)
			{
				foreach(CharacterSpeedTrails trails in hs.GetComponentsInChildren<CharacterSpeedTrails>())
				{
					trails.RevertMaterial();
				}

				if (hs.ubp)
				{
					hs.ubp.SetSpeedModifier(1.0f);
					hs.ubp.forceSpeedModifier = false;
				}

			}
		}
	}

	void Update()
	{
		// Destroy takes effect after this frame, so the follow below still runs once.
		if(Time.time > endPowerAt) Destroy(gameObject);
		if(owner && owner.transform.parent)
		{
			transform.position = owner.transform.parent.position;
			transform.rotation = owner.transform.parent.rotation;
		}
	}

    void ApplyPower()
    {
		
    }

    public override void UsePower(UpperBodyPhysics owner)
    {
        
        GameObject created = (GameObject)Instantiate(this.gameObject);
        Destroy(created, 15.0f);
        TowerShield shield = created.GetComponent<TowerShield>();
		shield.owner = owner;
        shield.ApplyPower();
    }
}
