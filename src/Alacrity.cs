/*
 * Turns on a half-second slow-motion window for the owner when used: the clone created by UsePower
 * sets the window, and FixedUpdate reads it. During the window it sets time speed to 0.25, raises
 * the owner's speed modifier to 4 once, doubles the sword damage and eases the camera toward a
 * fixed offset. After the window it restores speed, movement values and the sword extension once,
 * then keeps writing back the original damage and easing the camera home until the clone is
 * destroyed at 5 seconds. UsePower must assign own before Start runs, because Start reads the
 * sword values through it.
 */
using UnityEngine;

public class Alacrity : Power {
	
	/// <summary>
	/// End of the slow-motion window in Time.time. It stays 0 until ApplyPower sets it, so an
	/// instance that was never applied goes straight to the restore branch.
	/// </summary>
	private float slowMoUntil = 0.0f;
	private UpperBodyPhysics own;
	private Vector3 startPos;
	private Quaternion startRot;
	
	/// <summary>
	/// Base values are captured once in Start, so each step sets damage from the base and never
	/// compounds it.
	/// </summary>
	private float origDmg;
	private float origSwordDmg;
	
	/// <summary>
	/// Flags that make the end transition and the start transition each run only once.
	/// </summary>
	private bool destroy = true;
	private bool start = true;
	
	void Start () {
		startPos = Camera.mainCamera.transform.localPosition;
		startRot = Camera.mainCamera.transform.localRotation;
		origDmg = own.swordFollower.sword.damage;
		origSwordDmg = own.swordFollower.sword.swordDamage;
	}
	
	void Update(){
		if (Time.time < slowMoUntil)
		{
			
			own.SuppressSmoothing();
		}
	}
	
	void FixedUpdate () {
		
		// While paused, nothing is applied or restored.
		if (TimeSlowManager.GetTimeSlowManager().IsPaused())
			return;
		
		//Our time has not come yet
		if (Time.time < slowMoUntil)
		{
			TimeSlowManager.GetTimeSlowManager().SetSpeed(0.25f);
			
			if (start){
				start = false;
				own.SetSpeedModifier(4.0f);
			}
			
			// Assigning from the saved base keeps the damage at exactly twice, for example 10
			// becomes 20 on every step, not 40.
			own.swordFollower.sword.damage = origDmg * 2.0f;
			own.swordFollower.sword.swordDamage = origSwordDmg * 2.0f;
			
			MainPlayerCameraScript mpCam = Camera.mainCamera.GetComponent<MainPlayerCameraScript>();
			if (mpCam && mpCam.canMoveCamera)
			{
				Camera.mainCamera.transform.localRotation = Quaternion.identity;
				// A Slerp factor of 5 times deltaTime moves the camera part of the remaining way
				// each step rather than snapping.
				Camera.mainCamera.transform.localPosition = Vector3.Slerp(Camera.mainCamera.transform.localPosition, new Vector3(-10.0f, -3.0f, 23.0f), 5.0f * Time.deltaTime);
			}
			
		} else {
			
			if (destroy)
			{
				destroy = false;
				
				if (own && own.swordFollower){
					own.swordFollower.sword.GetComponentInChildren<AlacrityExtendedBox>().SetExtension(false);
					own.SetSpeedModifier(1.0f);
					own.transform.parent.GetComponent<MovementScript>().maxVelocity = 5.0f;
					own.transform.parent.GetComponent<MovementScript>().acceleration = 4.5f;
					TimeSlowManager.GetTimeSlowManager().SetSpeed(1.0f);
				}
			}
			
			// After the window this runs on every step until the clone is destroyed, so the sword
			// damage stays at its base.
			if (own && own.swordFollower){
				own.swordFollower.sword.damage = origDmg;
				own.swordFollower.sword.swordDamage = origSwordDmg;
			}
			
			MainPlayerCameraScript mpCam = Camera.mainCamera.GetComponent<MainPlayerCameraScript>();
			if (mpCam && mpCam.canMoveCamera)
			{
				Camera.mainCamera.transform.localRotation = startRot;
				Camera.mainCamera.transform.localPosition = Vector3.Slerp(Camera.mainCamera.transform.localPosition, startPos, 5.0f * Time.deltaTime);
			}
		}
	}
	
	private void ApplyPower(){
		slowMoUntil = Time.time + 0.5f;
		own.swordFollower.sword.GetComponentInChildren<AlacrityExtendedBox>().SetExtension(true);
	}
	
	public override void UsePower(UpperBodyPhysics owner){
		// The clone holds all the state for this use and removes itself after 5 seconds.
		GameObject created = Instantiate(gameObject) as GameObject;
		Destroy(created, 5.0f);
		created.GetComponent<Alacrity>().own = owner;
		created.GetComponent<Alacrity>().ApplyPower();
	}
}
