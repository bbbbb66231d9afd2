/*
 * Sends worms at an enemy, then recalls them to heal the owner. ApplyPower picks the first
 * non-player HealthScript, spawns particles and numworms worms around it, opens a 0.2-second
 * slow-motion window and sets a recall time 7 seconds out; the clone itself lives 20 seconds.
 * Until the recall, worms with no parent are steered at a point 1.5 above the target, sounds scale
 * with how many worms are parented, and a new living target is chosen once the current one dies.
 * After the recall, each worm homes on the sword and converts its damage into health for the owner
 * on arrival.
 */
using UnityEngine;

public class Rapacity : Power
{
	public MagmaStickScript worm;
	public int numworms;
	private MagmaStickScript[] createdWorms;

	private UpperBodyPhysics owner;
	private float slowMotionUntil;

	public AudioClip hitSound;
	public AudioClip cutSound;

	public GameObject spawnParticles;

	private float recallAt;

	private HealthScript attacking;

	private float nextCutSound;

    // Use this for initialization
    void ApplyPower()
    {
        Object[] results = Object.FindObjectsOfType(typeof(HealthScript));
        foreach (HealthScript hps in results)
        {
            if (hps.name == "Player")
                continue;

			Instantiate(spawnParticles, hps.gameObject.transform.position, Quaternion.identity);


			slowMotionUntil = Time.time + 0.2f;
			recallAt = Time.time + 7;

			createdWorms = new MagmaStickScript[numworms];
			attacking = hps;
			for(int i = 0; i < numworms; ++i)
			{
    			GameObject c = (GameObject)Instantiate(worm.gameObject, hps.gameObject.transform.position, Quaternion.identity);
				// A random angle in radians gives a unit direction on the xz plane; each worm is
				// pushed outward and up with force 500 and moved 1.2 units out from the target.
				float r = Random.value * 3.14159f * 2;
				float x = Mathf.Sin(r);
				float z = Mathf.Cos(r);

				c.rigidbody.AddForce(new Vector3(x, 1, z) * 500);
				c.transform.Translate(new Vector3(x, 0, z) * 1.2f);
				createdWorms[i] = c.GetComponent<MagmaStickScript>();
				Destroy(c, 30);
			}
            break;
        }
    }

    public override void UsePower(UpperBodyPhysics owner)
    {

        GameObject c = (GameObject)Instantiate(this.gameObject);
        Destroy(c, 20.0f);
		c.GetComponent<Rapacity>().owner = owner;
        c.GetComponent<Rapacity>().ApplyPower();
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

		if(Time.time > recallAt)
		{
			audio.Stop();

			bool exists = false;
			for(int i = 0; i < numworms; ++i)
			{
				if(createdWorms != null && createdWorms[i])
				{
					exists = true;
					createdWorms[i].transform.parent = null;
					if(createdWorms[i].rigidbody)
					{
						createdWorms[i].rigidbody.isKinematic = false;
						createdWorms[i].rigidbody.detectCollisions = false;
						createdWorms[i].collider.enabled = false;

						MovementScript ms = owner.transform.parent.GetComponent<MovementScript>();

						// Aims ahead of the sword by one physics step of the owner's movement
						// velocity along x.
						Vector3 toTarget = owner.swordFollower.sword.mesh.transform.position +  Vector3.right * ms.GetVelocity() * Time.deltaTime
							- createdWorms[i].rigidbody.position;

						createdWorms[i].rigidbody.rotation = Quaternion.Slerp(createdWorms[i].rigidbody.rotation, 
                                                       Quaternion.LookRotation(toTarget, Vector3.down), 3f);

						// Speed is the squared distance clamped to 3..10, so a worm 2 units away
						// moves at 4, and one closer than about 1.7 units moves at the minimum of
						// 3.
						createdWorms[i].rigidbody.velocity = toTarget.normalized  * Mathf.Clamp(toTarget.sqrMagnitude, 3.0f, 10);

						if(toTarget.magnitude < 0.5)
						{
                            // Heals the owner by the worm's totalHurt, at most 1.25 per worm.
                            owner.transform.parent.GetComponent<HealthScript>().AddHealth(Mathf.Min(createdWorms[i].totalHurt, 1.25f));
                            Destroy(createdWorms[i].gameObject);
						}
					}
				}
			}
			// Sword particles play while any worm is still returning.
			if(exists)
				owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Play();
			else
				owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Stop();
		}
		else if(attacking != null && attacking.gameObject != null && !attacking.IsDead())
		{
			owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Stop();

			int attacked = 0;
			for(int i = 0; i < numworms; ++i)
			{
				if(!createdWorms[i])
					continue;

				if(createdWorms[i].transform.parent != null)
				{
					attacked++;
				}

				if(createdWorms != null && createdWorms[i] && createdWorms[i].transform.parent == null)
				{
					Vector3 toTarget = attacking.transform.position + (Vector3.up  * 1.5f) - createdWorms[i].rigidbody.position;
					
					createdWorms[i].rigidbody.rotation = Quaternion.Slerp(createdWorms[i].rigidbody.rotation, 
																  Quaternion.LookRotation(toTarget, Vector3.down), 3f);

					createdWorms[i].rigidbody.AddForce(toTarget.normalized * 2000 * Time.deltaTime);

				}
			}
			
			if(attacked > 0)
			{
				// Volume runs from just above 0.5 up to 1.0 when all worms are parented; for
				// example, 2 of 4 gives 0.75.
				audio.volume = 0.5f + ((float)attacked / (float)numworms) / 2;

				if(Time.time > nextCutSound)
				{
                    audio.pitch = Random.Range(0.75f, 1.25f);
					audio.PlayOneShot(cutSound);
					// Cut sounds repeat at random gaps of 0.2 to 0.5 seconds.
					nextCutSound = Time.time + Random.Range(0.2f, 0.5f);
				}

				if(!audio.isPlaying)
				{
					audio.clip = hitSound;
					audio.Play();
				}
			}
			else
			{
				audio.Stop();
			}
		}
		else
		{

			owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Stop();

			Object[] results = Object.FindObjectsOfType(typeof(HealthScript));
			foreach (HealthScript hps in results)
			{
				if (hps.name == "Player" || hps.IsDead())
					continue;

				attacking = hps;
				break;
			}
		}
	}
}
