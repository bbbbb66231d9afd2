/*
 * Shatters this shield against a swiping enemy sword and shoves enemies that enter its trigger.
 * When a swiping sword held by a living enemy hits, the sword breaks. If that enemy has upper-body
 * physics, it ragdolls for 0.5, the shield's single strength point is spent, and each part is
 * unparented, made dynamic and removed after 2 seconds.
 */
using UnityEngine;

public class DefensiveShieldScript : MonoBehaviour {

    public Rigidbody[] parts;

    private int strength = 1;

    /// <summary>
    /// Static, so a swipe that already shattered one shield is ignored by every shield.
    /// </summary>
    private static int lastHitSwipe = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        if(strength <= 0)
        {
            return;
        }

		SwordFollowerScript sword = SwordDescription.GetSwordHolderFromCollider(collision.collider);
		if(sword && sword.owner && sword.GetSwipeID() != lastHitSwipe)
		{
			HealthScript hs = sword.owner.GetComponent<HealthScript>();
			if(hs && hs.enemyType != 0 && !hs.IsDead() && sword.IsSwiping())
			{
                sword.BreakSword();
                if (hs.ubp)
                {
                    lastHitSwipe = sword.GetSwipeID();
                    hs.ubp.StartNewAnimation(UpperBodyPhysics.RAGDOLL, 0.5f);
                    strength--;
                    foreach (Rigidbody r in parts)
                    {
                        r.isKinematic = false;
                        r.WakeUp();
                        r.transform.parent = null;
                        Destroy(r, 2);
                    }
                }
			}
		}
    }

    void OnTriggerEnter(Collider other)
    {
        
        HealthScript hs = other.gameObject.GetComponent<HealthScript>();
        // Enemy types above 0 (the player's) are treated as enemies.
        if (hs && hs.enemyType > 0 && hs.GetComponent<MovementScript>())
        {
            hs.GetComponent<MovementScript>().SetVelocity(-4.0f);
        }
    }
}
