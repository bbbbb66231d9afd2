/*
 * Hits the first non-player HealthScript found for 30 damage and pulls its ragdoll toward a
 * spawned void effect. UsePower clones this object for 5 seconds and calls ApplyPower on the clone
 * before its Start runs. Start then plays the clips and opens a 0.5-second window that FixedUpdate
 * applies as 0.25 time speed. Each physics step, a tracked ragdoll is destroyed if it is past the
 * void along z or the void is gone; otherwise it gets a mass-scaled force toward the void.
 */
using UnityEngine;
using System.Collections;

public class InstantDeath : Power
{
    public GameObject voidParticle;

    public AudioClip[] toPlay;

	private ArrayList usedOn = new ArrayList();
	private float slowMotionUntil;

    // Use this for initialization
    void Start()
    {
        foreach(AudioClip a in toPlay)
        {
            audio.PlayOneShot(a);
        }
		slowMotionUntil = Time.time + 0.5f;
    }

    void ApplyPower()
    {
        Object[] results = Object.FindObjectsOfType(typeof(HealthScript));
        foreach (HealthScript hps in results)
        {
            if (hps.name == "Player")
                continue;
            voidParticle = (GameObject)Instantiate(voidParticle, hps.gameObject.transform.position + new Vector3(0, 5, 10), Quaternion.identity);
            RagdollScript ragdoll = hps.Hit(30.0f, 0, -1, true);
            if (ragdoll && !ragdoll.GetComponent<VoidChosenRagdollScript>())
            {
                ragdoll.headForce = Vector3.zero;
                ragdoll.headTorque = Vector3.zero;
                usedOn.Add(ragdoll);
            }
            break;
        }
    }

    public override void UsePower(UpperBodyPhysics owner)
    {
        GameObject c = (GameObject)Instantiate(this.gameObject);
        Destroy(c, 5.0f);
        c.GetComponent<InstantDeath>().ApplyPower();
    }

	void FixedUpdate()
	{
		if(Time.time < slowMotionUntil)
		{
			TimeSlowManager.GetTimeSlowManager().SetSpeed(0.25f);
		}
		else
		{
			TimeSlowManager.GetTimeSlowManager().SetSpeed(1.0f);
		}

		foreach(RagdollScript ragdoll in usedOn)
		{
			if(ragdoll)
			{
				if (!voidParticle || ragdoll.torso.rigidbody.position.z > voidParticle.transform.position.z)
				{
                    GameObject.Destroy(ragdoll.gameObject);
					continue;
				}


				Vector3 gap = voidParticle.transform.position - ragdoll.torso.rigidbody.position;
				Vector3 targetVelocity = (2 * gap / Time.deltaTime) - ragdoll.torso.rigidbody.velocity;
				// Example: a 0.2 gap with zero velocity at deltaTime 0.02 gives a target velocity
				// of 20 and an acceleration of 500, which is capped at 300 before scaling by torso
				// mass.
				Vector3 acc = (targetVelocity - ragdoll.torso.rigidbody.velocity) / Time.deltaTime / 2;
				float accScalar = Mathf.Min(acc.magnitude, 300);
				ragdoll.torso.AddForce(ragdoll.torso.mass * acc.normalized * accScalar);
			}
		}
	}
}
