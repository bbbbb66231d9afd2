/*
 * Throws magma balls from the sword on each new swipe for the 3 seconds the cloned power lives.
 * UsePower clones this object and sets its owner. Every frame, Update keeps the sword's particle
 * system playing, drops destroyed balls and trims the list to the newest 10. A swipe that starts
 * schedules a burst of three balls spawned at the sword, flattened to the owner's z, ignoring the
 * sword's colliders and thrown mostly along +x at 10 to 25 units per second.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MagmaSpray power.
/// Makes particles based on swipes.
/// </summary>
public class MagmaSpray : Power
{
    public MagmaStickScript balls;
	private UpperBodyPhysics owner;
	private bool lastSwipe;
	private List<GameObject> createdBalls;
	/// <summary>
	/// -1 means no burst is pending.
	/// </summary>
	private float timeToNextBall = -1;

    // Use this for initialization
    void Start()
    {
		createdBalls = new List<GameObject>();
    }

    void ApplyPower()
    {
		
    }

    public override void UsePower(UpperBodyPhysics owner)
    {
        
        GameObject created = (GameObject)Instantiate(this.gameObject);
        Destroy(created, 3.0f);
        MagmaSpray spray = created.GetComponent<MagmaSpray>();
		spray.owner = owner;
        spray.ApplyPower();
    }
	
	// Update is called once per frame
	void Update () {
		owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Play();

		for(int i = createdBalls.Count - 1; i >= 0; i--)
		{
			if (!createdBalls[i])
				createdBalls.RemoveAt(i);
		}

		while(createdBalls.Count > 10)
		{
			Destroy(createdBalls[0]);
			createdBalls.RemoveAt(0);
		}

	
		if(owner && owner.swordFollower.IsSwiping() != lastSwipe && owner.swordFollower.IsSwiping())
		{
			lastSwipe = owner.swordFollower.IsSwiping();
			timeToNextBall = Time.time;
		}

		// The strict comparison delays the burst to a later frame than the one that scheduled it.
		if(Time.time > timeToNextBall && timeToNextBall != -1)
		{
			timeToNextBall = -1;
			for(int i=0; i < 3; i++)
			{
                GameObject ball = (GameObject)Instantiate(balls.gameObject, owner.swordFollower.sword.transform.position, Quaternion.Euler(Random.value * 180, Random.value * 180, 0));
				ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, owner.transform.position.z);
				createdBalls.Add(ball);

				Destroy(ball, 5);
				foreach(Collider c in owner.swordFollower.GetComponentsInChildren<Collider>())
				{
					Physics.IgnoreCollision(c, ball.collider);
				}
				ball.rigidbody.velocity = new Vector3(Random.value * 15 + 10, Random.value * 5 - 2.5f, Random.value * 0.2f - 0.1f);
			}
		}

		if(owner)
		{
			lastSwipe = owner.swordFollower.IsSwiping();
		}
	}

	/// <summary>
	/// Each link is null-checked before stopping the sword particles started in Update.
	/// </summary>
	void OnDestroy()
	{
		if(owner && owner.swordFollower && owner.swordFollower.sword && owner.swordFollower.sword.mesh && owner.swordFollower.sword.mesh.gameObject)
		{
			owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}
}
