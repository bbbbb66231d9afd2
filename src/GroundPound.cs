/*
 * Hits every HealthScript not named Player for 10 and spawns a particle at each. Any ragdoll that
 * results is launched upward. The clone keeps time slowed to 0.25 for half a second and is
 * destroyed after 5 seconds. Start plays all the clips at half pitch.
 */
using UnityEngine;

public class GroundPound : Power {
	
	public GameObject flyUpParticle;
	public AudioClip[] toPlay;
	
	private float slowMotionUntil = 0.0f;
	private UpperBodyPhysics owner = null;
	
	void Start () {
		audio.pitch = 0.5f;
		foreach(AudioClip clip in toPlay)
		{
			audio.PlayOneShot(clip);
		}
	}
	
	private void ApplyPower(){
		slowMotionUntil = Time.time + 0.5f;
		
		
		foreach(HealthScript hs in FindObjectsOfType(typeof(HealthScript)))
		{
			if (hs.name == "Player")
				continue;
			
			Instantiate (flyUpParticle, hs.gameObject.transform.position, Quaternion.identity);
			
			// When the hit returns a ragdoll, its head force and torque are cleared first, so only
			// the upward push of 5000, with a slight pull of -200 on z, moves it.
			RagdollScript rag = hs.Hit (10.0f, 0, -1);
			// The camera shakes once per target hit, and only when this object has no
			// SwordFollowerScript below it.
			if (GetComponentInChildren<SwordFollowerScript>() == null)
				GameObject.Find("Main Camera").GetComponent<CameraShake>().Shake(0.2f, 0.5f);
			if (rag)
			{
				rag.headForce = Vector3.zero;
				rag.headTorque = Vector3.zero;
				
				rag.torso.AddForce(new Vector3(0.0f, 5000.0f, -200.0f));
			}
			
		}
	}
	
	public override void UsePower(UpperBodyPhysics owner){
		GameObject created = Instantiate(gameObject) as GameObject;
		Destroy(created, 5.0f);
		created.GetComponent<GroundPound>().owner = owner;
		created.GetComponent<GroundPound>().ApplyPower();
	}
	
	void Update(){
		if (Time.time < slowMotionUntil)
		{
			TimeSlowManager.GetTimeSlowManager().SetSpeed(0.25f);
		} else {
			// After the window, normal speed is written every frame until the clone is destroyed.
			TimeSlowManager.GetTimeSlowManager().SetSpeed(1.0f);
		}
	}

}
