/*
 * Drives an orb that hurts the player at close range while it has a parent, then flies off as a
 * projectile once the parent is removed. Until a player reference is set, it is searched for each
 * physics step: first by the Player tag, otherwise as the first HealthScript that is not on the
 * parent. FixedUpdate and OnTriggerEnter only raise playExplode, and Update then plays the sound,
 * lens animation and particles.
 */
using UnityEngine;

public class ExplodingOrbScript : ReleaseOnKill 
{
	private HealthScript player;
	public ParticleSystem orb;
	public ParticleSystem explode;
	public GameObject physicalOrb;
	public AudioClip sorcererDeath;
	public AudioClip explodeSound;
	public Animation lensAnim;
	private float lastExplodeAt = 0;
	private bool playExplode = false;
	
	/// <summary>
	/// Because the speed starts negative, the orb first moves along its local forward and reverses
	/// once velocity passes zero.
	/// </summary>
	private float velocity = -3;
	private float destroyAt = float.PositiveInfinity;
	private float destroyFinal = float.PositiveInfinity;
	
	void FixedUpdate()
	{
		if(!player)
		{
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go)
				player = go.GetComponent<HealthScript>();
		}
		if(!player)
		{
			foreach(HealthScript hs in FindObjectsOfType(typeof(HealthScript)))
			{
				if(hs != transform.parent.GetComponent<HealthScript>())
				{
					player = hs;
					print(player.name);
					break;
				}
			}
		}
		
		float sqrDist = (player.transform.position - transform.position).sqrMagnitude;
		if(transform.parent == null)
		{	
			// Runs once after release: the death sound plays and a five-second lifetime starts.
			if(destroyFinal == float.PositiveInfinity)
			{	
				audio.PlayOneShot(sorcererDeath);
				destroyFinal = Time.time + 5;
			}
			// A hit sets destroyAt two seconds ahead, which then replaces the five-second limit.
			if(destroyAt == float.PositiveInfinity && Time.time > destroyFinal)
				Destroy(gameObject);
			else if(Time.time > destroyAt)
				Destroy(gameObject);
			
			if(physicalOrb)
				physicalOrb.transform.localRotation = Quaternion.Slerp(physicalOrb.transform.localRotation, Quaternion.Euler(0, 90, 90), Time.deltaTime * 5);
			
			// Speed grows by 8 units/s per second up to 11. From -3 it turns around after 0.375 s
			// and reaches 11 after 1.75 s.
			velocity = Mathf.Min(velocity + (8 * Time.deltaTime), 11f);
			rigidbody.MovePosition(rigidbody.position + transform.TransformDirection(Vector3.back) * velocity * Time.deltaTime );
			
		}
		else if(Time.time - lastExplodeAt > 1.0f && sqrDist < 3)
		{
			// This branch runs within about 1.73 units (squared distance under 3), at most once
			// per second.
			lastExplodeAt = Time.time;
			Camera.mainCamera.GetComponent<CameraShake>().Shake(0.5f, 1);
			playExplode = true;
			
			// A dashing player takes no damage and is only pushed back; the parent is knocked back
			// either way.
			if(player.ubp.GetAnimation() != (int)UpperBodyAnimationManager.Animations.DASH)
				player.Hit(10, 1, -1);
			else
				player.GetComponent<MovementScript>().SetVelocity(-5);
			transform.parent.GetComponent<MovementScript>().SetVelocity(-10);
		}
	}
	
	void Update()
	{
		if(playExplode)
		{
			audio.PlayOneShot(explodeSound);
			playExplode = false;
			explode.Stop();
			
			// Play the Explosion Animation
			lensAnim.Play();
			explode.Simulate(0.005f);
			explode.Play();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only a released orb that has not struck yet deals damage, and it does so once.
		if(destroyAt != float.PositiveInfinity || transform.parent != null)
			return;
		
		HealthScript hs = other.gameObject.GetComponent<HealthScript>();
		// A released orb never hits the player it tracks.
		if(transform.parent == null && hs == player)
			return;
		
		if(hs)
		{
			destroyAt = Time.time + 2;
			hs.Hit(15, 0, -1);
			Destroy(physicalOrb);
			playExplode = true;
		}
		else
		{
			StaticObjectHealthScript sohs = other.gameObject.GetComponent<StaticObjectHealthScript>();
			if(sohs)
				sohs.Hit(15);
		}
	}
}
