/*
 * Spawns three bats stacked above the owner and keeps the unthrown ones pinned there. When it
 * finds a target, the first HealthScript not named Player, it throws them one at a time, 3 seconds
 * apart. The throw velocity is re-set on every physics step while the bat is still held under its
 * mantabird_root parent. The sword's particles play from the start and stop once the last bat
 * becomes current, and the object destroys itself 3 seconds after the final wait. UsePower must
 * set owner before Start runs, because Start positions the bats from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Castigate : Power {
	
	public BatScript bats;
	
	private UpperBodyPhysics owner = null;
	private HealthScript attacking = null;

	private List<GameObject> createdBats;
	
	/// <summary>
	/// Index of the bat being thrown; -1 means waiting out the first delay, and reaching the bat
	/// count means all are done.
	/// </summary>
	private int currentBat = -1;
	private float timeBeforeNextBat = float.NegativeInfinity;
	/// <summary>
	/// Stays infinite until every bat has been handled; once set, FixedUpdate only waits for it.
	/// </summary>
	private float destroyAt = float.PositiveInfinity;
	
	void Start () {
		createdBats = new List<GameObject>();
		
		for (int i = 0; i < 3; i++)
		{
			// Heights are i + 1.5, so the bats sit 1.5, 2.5 and 3.5 units above the owner's
			// parent.
			GameObject created = Instantiate(bats.gameObject, 
				owner.transform.parent.position + Vector3.up * (i + 1.5f) * 1.0f , Quaternion.identity) as GameObject;
			createdBats.Add(created);
			
			BatScript batScript = created.GetComponent<BatScript>();
			
			// One random phase per bat is applied to both animation sets, so the three bats flap
			// out of step.
			float initTime = Random.value;
			foreach (AnimationState state in batScript.sticky.toChange)
			{
				state.normalizedTime = initTime;
			}
			foreach (AnimationState state in batScript.movementAnimation)
			{
				state.normalizedTime = initTime;
			}

			// Keeps the owner's own sword colliders from striking its bats.
			foreach (Collider c in owner.swordFollower.GetComponentsInChildren<Collider>())
			{
				Physics.IgnoreCollision(c, batScript.sticky.collider);
			}
		}
		
		timeBeforeNextBat = Time.time + 3.0f;
		
		foreach (ParticleSystem particle in owner.swordFollower.sword.mesh.GetComponentsInChildren<ParticleSystem>())
		{
			particle.Play ();
		}
	}
	
	private void ApplyPower(){
	}
	
	public override void UsePower(UpperBodyPhysics owner){
		GameObject created = Instantiate(gameObject) as GameObject;
		created.GetComponent<Castigate>().owner = owner;
		created.GetComponent<Castigate>().ApplyPower();	
	}
	
	void FixedUpdate () {
		if (destroyAt != float.PositiveInfinity)
		{
			if (Time.time > destroyAt)
				Destroy(gameObject);
			return;
		}
		
		//Follow UBP
		for (int i = 0; i < createdBats.Count; i++)
		{
			// Only bats that are unparented and still kinematic are pinned; a thrown bat, which is
			// non-kinematic, or a bat that has been parented is left alone.
			if (createdBats[i] && createdBats[i].transform.parent == null 
				&& createdBats[i].GetComponent<BatScript>().sticky 
				&& createdBats[i].GetComponent<BatScript>().sticky.rigidbody.isKinematic)
			{
				createdBats[i].transform.position = owner.transform.parent.position 
					+ Vector3.up * (i + 1.5f) * 1.0f;
			}
		}
		
		//Find attacker
		if (attacking && attacking.gameObject && !attacking.IsDead())
		{
			//Try to throw all the bats when they're not thrown and time is good			
			if (currentBat < 0)
			{
				//If time for our first activate
				if (Time.time > timeBeforeNextBat)
				{
					timeBeforeNextBat = Time.time + 3.0f;
					currentBat++;
				}
			} 
			else if (currentBat < createdBats.Count)
			{
				// The bat counts as not yet thrown while its sticky part is parented under
				// mantabird_root.
				BatScript bs = createdBats[currentBat].GetComponent<BatScript>();
				//Check if already thrown or flying
				if (bs.sticky && bs.sticky.transform.parent 
					&& bs.sticky.transform.parent.name == "mantabird_root")
				{
					//Try throwing again
					bs.movementAnimation.Stop();
					bs.sticky.rigidbody.isKinematic = false;
					
					Vector3 throwDirection = attacking.transform.position + 
						Vector3.up * 1.5f - bs.sticky.rigidbody.position;
					// Quaternion.Slerp clamps t to 1, so a factor of 3 turns the bat fully to face
					// the target.
					bs.sticky.rigidbody.rotation = Quaternion.Slerp(bs.sticky.rigidbody.rotation, 
						Quaternion.LookRotation(throwDirection, Vector3.down), 3.0f);
					
					// Speed is ten times the distance, kept between 10 and 20; for example, 0.5
					// units gives 10, 1.5 gives 15 and 3 gives 20.
					float throwMul = Mathf.Clamp(throwDirection.magnitude * 10.0f, 10.0f, 20.0f);
					bs.sticky.rigidbody.velocity = throwDirection.normalized * throwMul;
						
				}
				else
				{
					//When to check stickies
					if (Time.time > timeBeforeNextBat)
					{
						timeBeforeNextBat = Time.time + 3.0f;
						currentBat++;
						
						// With three bats, the particles stop when currentBat reaches 2, that is,
						// when the last bat becomes current.
						if (currentBat >= createdBats.Count - 1)
						{
							foreach (ParticleSystem particle in owner.swordFollower.sword.mesh.GetComponentsInChildren<ParticleSystem>())
							{
								particle.Stop ();
							}
						}
						
						if (currentBat >= createdBats.Count)
							destroyAt = Time.time + 3.0f; //Destroy when we're done
					}
					
					
				}
			}
		}
		else
		{
			//Find appropriate player
			foreach(HealthScript hs in FindObjectsOfType(typeof(HealthScript)))
			{
				// The target is the first non-Player object returned. If there is none, attacking
				// stays null and the search repeats on the next step.
				if (hs.name == "Player")
					continue;
				attacking = hs;
				break;
			}
		}
	}
}
