using UnityEngine;

public class AutomatedSwipeScript : MonoBehaviour
{
	
	//How close the player must be for the minion to swipe
	public float swipeDistance;
	
	//how long minion waits before strking
	public float telegraph;
	
	//Performs tricky strikes after each attack, pushing player
	public bool isTricksy;
	
	//tab swipe, instead of strafe swipe
	public bool isMinion;
	
	public bool canSpin;
	
	//how many repeat tricksy swipes may occur.
	private int numTricksy = 0;
	
	//To prevent playe from strafing out of range during tricksy swipe chains
	//record last tricksy swipe, and don't attack again until all have finished.
	private float endTricksy = 0;
	
	private GameObject player;
	
	private float defensiveUntil = 0;
	
	void Start()
	{
		 player = GameObject.FindGameObjectWithTag("Player");
	}
	
	public void FightDefensivelyUntil(float t)
	{
		defensiveUntil = t;
	}
	
	void FixedUpdate()
	{
		// Waits for a running tricksy chain to finish before any new swipe.
		if (Time.time < endTricksy)
			return;
		
		//don't swipe if swipes are not ready
		UpperBodyPhysics swipes = GetComponentInChildren<UpperBodyPhysics>();
		if (!swipes || !swipes.IsReady() || player.GetComponent<HealthScript>().IsDead())
			return;
		
		//check distance to player, swipe if close enough
		if ((player.transform.position - transform.position).magnitude < swipeDistance)
		{
			// Normally about 35% chance of a tricky swipe, capped at two in a row; while defensive
			// it rises to 80% and three in a row.
			bool tricky = isTricksy && Random.value > .65f && numTricksy < 2;
			if (Time.time < defensiveUntil)
				tricky = isTricksy && Random.value > .2f && numTricksy < 3;
			
			//sometimes do a tricky swipe and push player
			if (tricky)
			{
				numTricksy++;
				swipes.StartNewAnimation(UpperBodyPhysics.SLIDEBACK);
				endTricksy = Time.time + Random.value * .125f + .25f;
			}
			else
			{
				// Any non-tricky swipe resets the chain count.
				numTricksy = 0;
				if (isMinion)
					swipes.StartNewAnimation(UpperBodyPhysics.STAB, telegraph);
				else if (Time.time < defensiveUntil)
				{
					// While defensive the spin chance is 5% and the down swipe is picked only 5% of
					// the time.
					if (canSpin && Random.value < .05f)
						swipes.StartNewAnimation(UpperBodyPhysics.SWIPEHORIZONTAL);
					else
						swipes.StartNewAnimation(Random.value > .95f ? UpperBodyPhysics.SWIPEDOWN : UpperBodyPhysics.SWIPEUP, telegraph);
				}
				else
				{
					// Otherwise spin is 20% and the down and up swipes are even odds.
					if (canSpin && Random.value < .2f)
						swipes.StartNewAnimation(UpperBodyPhysics.SWIPEHORIZONTAL);
					else
						swipes.StartNewAnimation(Random.value > .5f ? UpperBodyPhysics.SWIPEDOWN : UpperBodyPhysics.SWIPEUP, telegraph);
				}
			}
		}
	}
	
}
