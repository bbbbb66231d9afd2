/*
 * When killed, removes child WallScript components and marks its objective done. It then frees the
 * listed rigidbodies from kinematic control and blasts them away from explodePos, plays the sound
 * and particles, and turns off its light.
 */
using UnityEngine;

public class FireBuffTowerScript : KillableStaticObject 
{
	public UnityEngine.Rigidbody[] toExplode;	
	public Transform explodePos;
	public ParticleSystem explode;
	public Light light;	
	public FireBuffObjective objective;
	public AudioClip explodeSound;
	
	public override void Kill ()
	{
		foreach(WallScript ws in GetComponentsInChildren<WallScript>())
			Destroy(ws);
		
		objective.done = true;
		
		foreach(Rigidbody rb in toExplode)
		{
			rb.isKinematic = false;
			rb.AddExplosionForce(1000, explodePos.position, 100);
		}
		
		if(audio && explodeSound)
		audio.PlayOneShot(explodeSound);
		explode.Play();
		light.enabled = false;
	}
}
