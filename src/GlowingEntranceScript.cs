/*
 * Starts this object's particle system on the first frame the game is not paused, then does
 * nothing further.
 */
using UnityEngine;

public class GlowingEntranceScript : MonoBehaviour {
	bool started = false;
	void Update () 
	{
		if(started)
			return;
		
		if(TimeSlowManager.GetTimeSlowManager().IsPaused())
			return;
		
		GetComponent<ParticleSystem>().Play();
		started = true;
	}
}
