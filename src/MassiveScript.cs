/*
 * On Awake, turns every child with a HealthScript into a scripted extra: it adds CinematicRun,
 * disables movement, swiping, the box collider and the audio source, untags the child, and sets
 * the run's death timing.
 */
using UnityEngine;

public class MassiveScript : MonoBehaviour {
	public float dieAfter;
	public float dieRand;
	public float dieStrength;
	// Use this for initialization
	void Awake () {
		

		
		HealthScript[] allHealths = GetComponentsInChildren<HealthScript>();
		
		foreach (HealthScript health in allHealths) {
			health.gameObject.AddComponent<CinematicRun>();
			health.GetComponent<MovementScript>().enabled = false;
			health.GetComponent<AutomatedSwipeScript>().enabled = false;
			health.GetComponent<BoxCollider>().enabled = false;
			health.GetComponent<AudioSource>().enabled = false;
			health.gameObject.tag = "Untagged";
			
			CinematicRun run = health.GetComponent<CinematicRun>();
			// dieAfter 10 with dieRand 4 gives 8 to 12 seconds, counted from CinematicRun's Start.
			run.dieAfter = dieAfter + Random.value * dieRand - dieRand / 2;
			run.move = false;
			run.speed = 0;
			run.dieStrength = dieStrength;
			run.stagger = health.GetComponentInChildren<UpperBodyPhysics>().animation;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
