/*
 * Holds a sword's stats and handles its collisions. A breakable sword loses health on each impact
 * and is swapped for a prefab from Resources when health runs out. An unbreakable one spawns a
 * flare where it strikes another sword. While touching another owned sword, it sets that owner's
 * movement velocity to -4.
 */
using UnityEngine;

public class SwordInfo : MonoBehaviour 
{
	public float swordStrength = 5f;
	
	public SwordTriggerScript owner;
	
	public float swordHealth = 20f;
	float maxSwordHealth;
	public string brokenObject;
	public bool breakable;
	
	public TextAsset swordcomponent1;
	public TextAsset swordcomponent2;
	
	void Start()
	{
		// Captured before any impact, so GetSwordHealthPercentage is relative to the starting
		// value.
		maxSwordHealth = swordHealth;
		// Each text asset is split into lines, and one random line from each, joined by a space,
		// becomes the object's name.
		string[] split1 = swordcomponent1.text.Split('\n');
		string[] split2 = swordcomponent2.text.Split('\n');
		if (uniqueName)
			gameObject.name = split1[Random.Range(0, split1.Length)] + " " + split2[Random.Range(0, split2.Length)];
	}
	
	public string collisionFlare = string.Empty;
	
	public bool uniqueName = true;
	
	bool broken = false;
	void OnCollisionEnter(Collision collision)
	{
		if (breakable)
		{
			
			// Damage is the impact force magnitude divided by 5, so an impact of 50 removes 10
			// health.
			swordHealth -= collision.impactForceSum.magnitude / 5;
			// broken prevents a second replacement if another collision arrives before Destroy
			// takes effect.
			if (swordHealth <= 0 && !broken)
			{
				broken = true;
				// get the sword
				GameObject brokenSword = (GameObject) GameObject.Instantiate((GameObject) Resources.Load(brokenObject));
				
				brokenSword.transform.position = transform.position;
				brokenSword.transform.rotation = transform.rotation;
				
				Destroy(brokenSword, 5);
				
				
				Destroy(gameObject);
			}
		}
		else
		{
			// if we are a sword and they have a sword info
			// then spawn the flare if possible
			SwordInfo otherSword = collision.collider.gameObject.GetComponent<SwordInfo>();
			if (otherSword && collisionFlare != string.Empty)
			{
				GameObject flare = (GameObject) Instantiate((GameObject) Resources.Load(collisionFlare));
				if (flare)
				{
					flare.transform.position = collision.contacts[0].point;
					Destroy(flare, 1);
				}
			}
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		// A sword with no owner skips the push-back entirely.
		if (owner == null)
			return;
		
 		// this is to prevent the double-taps when you hit someone placed badly
		SwordInfo otherSword = collision.collider.gameObject.GetComponent<SwordInfo>();
		if (otherSword)
		{
			if (otherSword.owner)
			{
				MovementScript movement = otherSword.owner.GetComponent<MovementScript>();
				if (movement)
				{
					movement.SetVelocity(-4f);
				}
			}
		}
	}
	
	public float GetSwordHealthPercentage()
	{
		return swordHealth / maxSwordHealth;
	}
}
