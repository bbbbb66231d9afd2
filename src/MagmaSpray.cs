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
        
        GameObject obj = (GameObject)Instantiate(this.gameObject);
        Destroy(obj, 3.0f);
        MagmaSpray l = obj.GetComponent<MagmaSpray>();
		l.owner = owner;
        l.ApplyPower();
    }
	
	// Update is called once per frame
	void Update () {
		owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Play();

		for(int i = createdBalls.Count - 1; i >= 0; i--)
		{
			if (!createdBalls[i])
				createdBalls.RemoveAt(i);
		}

		// The oldest balls are trimmed first to enforce the ten-ball cap.
		while(createdBalls.Count > 10)
		{
			Destroy(createdBalls[0]);
			createdBalls.RemoveAt(0);
		}

	
		// This triggers only on the rising edge of a swipe, not on every frame while swiping.
		if(owner && owner.swordFollower.IsSwiping() != lastSwipe && owner.swordFollower.IsSwiping())
		{
			lastSwipe = owner.swordFollower.IsSwiping();
			timeToNextBall = Time.time;
		}

		// -1 means no burst is pending.
		if(Time.time > timeToNextBall && timeToNextBall != -1)
		{
			timeToNextBall = -1;
			for(int i=0; i < 3; i++)
			{
                GameObject obj = (GameObject)Instantiate(balls.gameObject, owner.swordFollower.sword.transform.position, Quaternion.Euler(Random.value * 180, Random.value * 180, 0));
				// The ball's depth is flattened onto the owner's z plane.
				obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, owner.transform.position.z);
				createdBalls.Add(obj);

				Destroy(obj, 5);
				// Collision with the sword's own colliders is ignored so the balls do not bounce
				// off it as they spawn.
				foreach(Collider c in owner.swordFollower.GetComponentsInChildren<Collider>())
				{
					Physics.IgnoreCollision(c, obj.collider);
				}
				// Launch speed is 10 to 25 forward in x, -2.5 to 2.5 in y, and nearly zero in z.
				obj.rigidbody.velocity = new Vector3(Random.value * 15 + 10, Random.value * 5 - 2.5f, Random.value * 0.2f - 0.1f);
			}
		}

		if(owner)
		{
			lastSwipe = owner.swordFollower.IsSwiping();
		}
	}

	void OnDestroy()
	{
		// The whole chain is checked because the sword parts may already be destroyed when this
		// object goes.
		if(owner && owner.swordFollower && owner.swordFollower.sword && owner.swordFollower.sword.mesh && owner.swordFollower.sword.mesh.gameObject)
		{
			owner.swordFollower.sword.mesh.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}
}
