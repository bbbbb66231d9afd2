using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the upper-body animation rig, drives the sword follower's damage state and hand, and
/// switches the upper spine between animation and ragdoll physics.
/// </summary>
public class UpperBodyPhysics : MonoBehaviour {
	public GameObject animRig;
	public SwordFollowerScript swordFollower;
	public MovementScript movement;
	private bool ragdollUpper = false;
	//Used to allow/deny sweeping
	public bool canSwipeUp = false, canSwipeDown = true;
	//Animations
	public const int IDLE = 0, RUN = 1, SLIDEBACK = 2, SWIPEDOWN = 3, SWIPEUP = 4, RAGDOLL = 5, STAB = 6, SWIPEHORIZONTAL = 7, START_ANIM = 8, SWORD_POINT=9, PAUSED=10, BREATHING=11;
	/// <summary>
	/// All per-animation arrays below are indexed by the constants above, so each must keep one
	/// entry per constant in the same order.
	/// </summary>
	private string[] anims = {"Idle", "Run", "SlideBack", "SwipeDown", "SwipeUp", "HitSlideBack", "Stab", "SwipeHorizontal", "SlideBack", "SwordPoint", "", "Breathing"};
	private float[] animSpeeds = {
		1f, //Idle
		1f, //Run
		1f, //SlideBack
		.7f,//SwipeDown
		0.85f, //SwipeUp
		1, //Hit (slideback)
		1f, //Stab
		1f, //SwipeHorizontal
		0.1f, //SlideBack for start
		1f, //Sword point
		1f,	//Paused (for running)
		1f	//Breathing
	};
	private float[] animAcc = {
		0f, //Idle
		0f, //Run
		0f, //Slideback
		0f, //SwipeDown
		0f, //SwipeUp
		0f, //Hit,
		0f, //Stab
		0f, //Swipe horizontal
		0.6f, //slideback for start
		0f, //SwordPoint
		0f, //Paused
		0f //Breathing
	};
	private float[] animVelo = { //When entered the animation, set velocity (if not zero)
		0f,
		0f,
		-0.1f,
		0f,
		0f,
		-1f,
		0f,
		0f,
		0f,
		0f,0f,0f
	};
	private int[] swordDamage = { //When entered the animation state, set sword damage
		0, //Idle
		0, //Run
		2, //SlideBack
		1, //SwipeDown
		1, //SwipeUp
		0, //Hit
		1, //Stab
		3, //SwipeHorizontal
		0, //Animation start
		0,  //SwordPoint
		0, //Pausing
		0
	};
	private bool[] rightHand = { //true/false
		true, //Idle
		true, //Run
		true, //SlideBack
		true, //SwipeDown
		true, //SwipeUp
		true,  //Hit
		true, //Stab
		false, //SwipeHorizontal
		true, //Anim start
		true,  //SwordPoint
		true, //Pausing
		true
	};
	/// <summary>
	/// currentAnim and prevAnim feed the pose smoothing in LateUpdate; nextAnim is queued and
	/// started when the current clip stops playing.
	/// </summary>
	private int currentAnim = RUN, nextAnim = RUN, prevAnim = -1; //for smoothing between animations
	private float currentSpeed, currentAcc, nextAnimTelegraph, telegraphUntil = -1, stopRagdoll = Mathf.Infinity; 
	private bool isReady = true;
	public bool player = false;
	private Rigidbody torso, upperSpine;
	private Vector3 weaponOff, weaponLOff;
	private Quaternion weaponRot, weaponLRot;
	
	private System.Collections.Hashtable transformToPath = new System.Collections.Hashtable();
	public AnimationClip impalerSecondaryRun;
	
	private float speedModifier = 1f;
	public float grindModifier = 1f;
	public bool forceSpeedModifier;
	
	//Pause animations manually
	public float tryPause = -1f;
	
	public float animationInterpolationTime = 0.15f;
	
	void Start () {
		bodies = new System.Collections.Generic.List<Transform>();
		bodies.AddRange(GetComponentsInChildren<Transform>());
		bodyStartPositions = new Vector3[bodies.Count];
		bodyStartRotations = new Quaternion[bodies.Count];
		// With only one swipe direction allowed, both swipe slots are filled with the same clip
		// and timing, so either index plays the allowed swipe.
		if (!canSwipeUp) {
			//change the speed of slash down
			animSpeeds[SWIPEDOWN] = 0.2f;
			animAcc[SWIPEDOWN] = 0.4f;
			animVelo[SWIPEDOWN] = 0.0001f;
			
			anims[SWIPEUP] = anims[SWIPEDOWN];
			animSpeeds[SWIPEUP] = animSpeeds[SWIPEDOWN];
			animVelo[SWIPEUP] = animVelo[SWIPEDOWN];
			animAcc[SWIPEUP] = animAcc[SWIPEDOWN];
			swordDamage[SWIPEUP] = swordDamage[SWIPEDOWN];
		} else if (!canSwipeDown) {
			//change the speed of slash down
			animSpeeds[SWIPEUP] = 0.8f;
			animAcc[SWIPEUP] = 0.4f;
			animVelo[SWIPEUP] = 0.001f;
			
			anims[SWIPEDOWN] = anims[SWIPEUP];
			animSpeeds[SWIPEDOWN] = animSpeeds[SWIPEUP];
			animVelo[SWIPEDOWN] = animVelo[SWIPEUP];
			animAcc[SWIPEDOWN] = animAcc[SWIPEUP];
			swordDamage[SWIPEDOWN] = swordDamage[SWIPEUP];
		}
		torso = transform.Find ("Armann_SKEL_group/origin/root").rigidbody;
		torso.isKinematic = true;
		upperSpine = transform.Find ("Armann_SKEL_group/origin/root/spine01/spine02").rigidbody;
		// Called with false, which captures the weapon offsets on the first call and leaves the
		// upper body kinematic.
		RagdollUpper (ragdollUpper);
	}
	
	public Rigidbody GetTorso() {
		return torso;
	}
	
	public Rigidbody GetUpperSpine() {
		return upperSpine;
	}
	
	public void SetSpeedModifier(float spd) {
		speedModifier = spd;
	}
		
	/// <summary>
	/// Results are cached per child Transform, so a renamed or reparented bone keeps its old path.
	/// The root's direct child returns its bare name, e.g. "spine01", and is not cached.
	/// </summary>
	public string GetPathUpTo(Transform child, Transform root) {
		if (transformToPath.ContainsKey(child))
			return (string)transformToPath[child];
		if (child.parent == root)
			return child.name;
		string pathToChild = GetPathUpTo(child.parent, root) + "/" + child.name;
		transformToPath.Add(child, pathToChild);
		return pathToChild;
	}
	
	private void SetAnimationSpeed(float speed) { //For all animations
		foreach (AnimationState state in animRig.animation) { //Again, all animations at once
			// A negative table speed plays the clip backwards, so only the sign of the table entry
			// is applied to the given speed.
			state.speed = animSpeeds[currentAnim] < 0 ? -speed : speed;
		}
	}
	
	public void ContinueAnimation() {
		grindModifier = 1;
		SetAnimationSpeed(animSpeeds[currentAnim]*swordFollower.GetAnimSpeedModifier()*speedModifier*grindModifier);
	}
	
	/// <summary>
	/// The speed and acceleration fields are swapped here rather than the clip being stopped; the
	/// animation keeps running.
	/// </summary>
	public void SetAnimationPlay(bool on) { //pauses an animation
		if (on) {
			currentAcc = currentSpeed; //set it according to animation acceleration
		} else {
			currentSpeed = currentAcc; //fix the current speed
		}	
	}
	
	public void StartNewAnimation(int anim, float telegraphTime) {
		StartNewAnimation (anim, telegraphTime, true);
	}
	
	/// <summary>
	/// RAGDOLL uses the time as its ragdoll duration; any other animation plays at a tenth speed
	/// until the telegraph time has passed.
	/// </summary>
	public void StartNewAnimation(int anim, float telegraphTime, bool checkSpeed) {
		StartNewAnimation (anim, checkSpeed);
		if (anim == RAGDOLL) {
			stopRagdoll = Time.time + telegraphTime;
		} else {
			telegraphUntil = Time.time + telegraphTime;
			nextAnimTelegraph = telegraphTime;
			SetAnimationSpeed(0.1f*animSpeeds[currentAnim]);
		}
	}
	
	public void StartNewAnimation(int anim) {
		StartNewAnimation (anim, true);
	}
	
	System.Collections.Generic.List<Transform> bodies;
	Vector3[] bodyStartPositions;
	Quaternion[] bodyStartRotations;
	float startedNewAnimationAt = Mathf.NegativeInfinity;
	
	bool firstAnim = true;
	
	//rots/poss for smoothing
	void ResetSmoothingBody() {
		startedNewAnimationAt = Time.time;
		
		for (int i = 0; i < bodies.Count; i++) {
			if (bodies[i] && bodies[i].transform && bodies[i].transform.parent != null) {
				bodyStartPositions[i] = bodies[i].transform.localPosition;
				bodyStartRotations[i] = bodies[i].transform.localRotation;
			}
		}
	}
	
	/// <summary>
	/// Order matters: pause and ragdoll checks come first, then chain buffering, then the state
	/// switch and the clip start.
	/// </summary>
	public void StartNewAnimation(int anim, bool checkSpeed) { //Starting a new animation
		if (!animRig)
			return;
		if (anim != START_ANIM) {
			if (TimeSlowManager.GetTimeSlowManager().IsPaused ())
				return; //Can't attack(!) We're paused
			if (anim == SLIDEBACK && currentAnim == SLIDEBACK) { //already doing the fall
				return;
			}
			if (anim == RAGDOLL) { //Overriding the whole kaboodle
				SetAnimationSpeed(0);
				nextAnim = RUN;
				RagdollUpper (true);
				isReady = false;
				swordFollower.SetState(swordDamage[anim]);
				swordFollower.SetHand(rightHand[anim]);
				if (currentAnim == RAGDOLL) { //been doin' it for a while partna, skipaneet
					return;
				}
				animRig.animation.Stop(); //Stop *all* animations
				currentAnim = anim;
				// If the rig has no hit clip, the state is still RAGDOLL, so the Update ragdoll
				// timeout can recover it.
				if (!animRig.animation.GetClip(anims[RAGDOLL])) //In case the start anim was set for an enemy
					return; //NOTE must be placed after the currentAnim = anim command
				// Velocity above -3 means the character is not being knocked back hard enough, so
				// it stays in plain ragdoll without the hit clip.
				if (checkSpeed && transform.parent.GetComponent<MovementScript>().GetVelocity() > -3) {
					//If the speed is high enough, interrupt the hit animation by just going into a slide (but if we're at the end of the hit animation, always do)
					return;
				}
			}
			// When busy, the request is only queued, and only once a clip is past the sword's
			// start buffer; the current animation is never cut.
			if (!(anim == RAGDOLL) && !isReady && swordFollower.sword && (swordFollower.sword.startChainBuffer+swordFollower.sword.endChainBuffer) > 0) { //We're not ready, but we could start the new anim inbetween
				foreach (AnimationState state in animRig.animation) {
					if ((state.normalizedTime) > swordFollower.sword.startChainBuffer) {
						nextAnim = anim;
						break;
					}
				}
				return;
			}
		}
		
		// The very first idle, run or start animation snaps without smoothing because there is no
		// earlier pose to blend from.
		if (firstAnim && (anim == IDLE || anim == RUN || anim == START_ANIM) ) {
			//Don't smooth
		} else {
			firstAnim = false;
			ResetSmoothingBody();
		}
		
		swordFollower.SetState(swordDamage[anim]);
		if (animVelo[anim] != 0) {
			movement.SetVelocity(animVelo[anim]);
		}
		//Set default
		if (anim <= SLIDEBACK) {
			isReady = true;
		} else {
			isReady = false;
		}
		
		telegraphUntil = -1; //stop telegraph and just start the animation
		
		prevAnim = currentAnim;
		currentAnim = anim;
		
		//Disable ragdolling upper, if not ragdolled
		if (currentAnim != RAGDOLL)
			RagdollUpper(false);
		
		if (currentAnim == SLIDEBACK && player) { //we need to get bullettime back as well
			transform.parent.GetComponent<SelectStrikeScript>().powerButton.DelayFillUp(1.5f);
		}
		
		currentSpeed = animSpeeds[currentAnim]*swordFollower.GetAnimSpeedModifier()*speedModifier*grindModifier;
		
		nextAnim = RUN;
		nextAnimTelegraph = 0;
		startPlay = true;
		swordFollower.SetHand(rightHand[currentAnim]);
		animRig.animation.Play(anims[currentAnim]);
		foreach (AnimationState state in animRig.animation) {
			state.speed = animSpeeds[currentAnim]*swordFollower.GetAnimSpeedModifier()*speedModifier*grindModifier;
			// Reversed clips start at their end, at normalized time 1. The start animation skips
			// in to 0.2.
			state.normalizedTime = animSpeeds[currentAnim]<0 ? 1 : 0;
			if (currentAnim == START_ANIM) {
				state.normalizedTime = 0.2f;
			}
		}
	}
	
	public int GetAnimation() {
		return currentAnim;
	}
	
	/// <summary>
	/// Returns the first clip with progress above zero, or 0 when nothing is playing.
	/// </summary>
	public float GetAnimationTime() { //NOTE: only works if the animation can only be played once
		if (!animRig.animation.isPlaying)
			return 0;
		foreach (AnimationState state in animRig.animation) {
			if (state.normalizedTime > 0) {
				return state.normalizedTime;
			}
		}
		return 0;
	}
	
	public void ResetAnimation() {
		isReady = true;
	}
	
	private void RagdollUpper(bool on) { //Ragdoll upper body only
		ragdollUpper = on;
		if (on) { //Called with ragdollUpper = true.
			//Ensure skeletal control first
			SetSkeletalUpper(true);
		} else { //Disabling ragdoll
			SetSkeletalUpper(false);
		}
	}
	
	public bool IsReady() {
		return isReady;
	}
	
	bool firstTime = true;

	/// <summary>
	/// On the very first call the weapon offsets are captured, whatever the value of on; after
	/// that, turning off restores them. Only BodyPart-layer bodies change kinematic state.
	/// </summary>
	public void SetSkeletalUpper(bool on) {		
		Transform skelbase = transform.Find ("Armann_SKEL_group/origin/root/spine01");
		foreach (Rigidbody child in skelbase.gameObject.GetComponentsInChildren<Rigidbody>()) { //all rigidbodies in the upper body
			//Reset the weapon position/rotation first
			if (firstTime) {
				if (child.name == "Weapon") {
					weaponOff = child.transform.localPosition;
					weaponRot = child.transform.localRotation;
				} else if (child.name == "LWeapon") {
					weaponLOff = child.transform.localPosition;
					weaponLRot = child.transform.localRotation;
				}
			} else if (!on) {
				if (child.name == "Weapon") {
					child.transform.localPosition = weaponOff;
					child.transform.localRotation = weaponRot;
				} else if (child.name == "LWeapon") {
					child.transform.localPosition = weaponLOff;
					child.transform.localRotation = weaponLRot;
				}
			}

			if (child.gameObject.layer == LayerMask.NameToLayer("BodyPart"))
				child.isKinematic = !on;
		}
		//Make sure we don't reset the weapon while it's still in constructed form (it would no longer reset on its own)
		firstTime = false;
	}
	
	/// <summary>
	/// Ignored if the animation is not current or has already passed the time; Update then freezes
	/// clips once they reach it.
	/// </summary>
	public void PauseAnimation(int anim, float time) {
		if (anim == currentAnim) {
			foreach (AnimationState state in animRig.animation) {
				if (state.normalizedTime > time)
					return; //Already moved past it
			}
			tryPause = time;
			paused = true;
		}
	}
	
	public void UnpauseAnimation() {
		paused = false;
		tryPause = -1;
	}
	
	bool startPlay = false, paused = false;
	
	// Update is called once per frame
	void Update () {
		if (TimeSlowManager.GetTimeSlowManager().IsPaused()) {
			return;
		}
		
		if (startPlay) {
			startPlay = false;
		}
		
		if (paused) {
			movement.SetVelocity(0);
		} else if (animVelo[currentAnim] != 0) {
			movement.SetVelocity(animVelo[currentAnim]);
		}
		
		// normalizedSpeed 0 freezes every clip at or past the pause point. Nothing in this class
		// restores it.
		if (tryPause >= 0) {
			foreach (AnimationState state in animRig.animation) {
				if (state.normalizedTime >= tryPause) {
					state.normalizedSpeed = 0;
				}
			}
		}
		
		//Check normalized time against chain buffer
		if (swordFollower.sword && (swordFollower.sword.startChainBuffer+swordFollower.sword.endChainBuffer) > 0) { //Unless animation can't chain from the beginning, check normalizedTime at the end
			foreach (AnimationState state in animRig.animation) {
				if ((state.normalizedTime) > swordFollower.sword.endChainBuffer) {
					isReady = true;
					break;
				}
			}
		}
		
		// A queued slideback cuts a horizontal swipe once it is past its halfway point.
		if (currentAnim == SWIPEHORIZONTAL && nextAnim == SLIDEBACK) {
			foreach (AnimationState state in animRig.animation) {
				if (state.normalizedTime > 0.5f) {
					isReady = true; //cancel if applicable
					StartNewAnimation (SLIDEBACK);
					break;
					//Just start the slideback
				}
			}
		}
		
		// The player leaves ragdoll when the component's own animation stops; others leave it when
		// the timer set by StartNewAnimation runs out.
		if (player) {
			if (ragdollUpper && !animation.isPlaying) {
				stopRagdoll = Mathf.Infinity;
				RagdollUpper (false);
				isReady = true; //for chaining attacks
				StartNewAnimation (RUN);
			}
		} else if (Time.time > stopRagdoll && ragdollUpper) {
			stopRagdoll = Mathf.Infinity;
			RagdollUpper (false);
			isReady = true; //for chaining attacks
			StartNewAnimation (RUN);
		}
			
		if (!ragdollUpper && !animRig.animation.isPlaying) {
			isReady = true;
			StartNewAnimation (nextAnim);
		}
			
		if (telegraphUntil > 0 && Time.time > telegraphUntil) {
			telegraphUntil = -1;
			ContinueAnimation ();
		} else {
			//process animation acceleration
			if (animAcc[currentAnim] != 0) {
				currentSpeed += animAcc[currentAnim] * Time.deltaTime;
				SetAnimationSpeed (currentSpeed*speedModifier);
			} else {
				if (!paused) {
					if (!forceSpeedModifier && currentAnim == RUN && transform.parent && transform.parent.GetComponent<MovementScript>()) {
						// Run playback follows ground speed with a floor of 0.65: velocity 5 gives
						// 1x, and velocity 10 gives 2x.
						float modifier = Mathf.Max (0.65f, transform.parent.GetComponent<MovementScript>().GetVelocity()/5);
						SetAnimationSpeed (animSpeeds[currentAnim]*Mathf.Min(swordFollower.GetAnimSpeedModifier(), 1)*grindModifier*modifier); //Run <-> sword follower (for posture?)
					} else {
						SetAnimationSpeed (animSpeeds[currentAnim]*swordFollower.GetAnimSpeedModifier()*speedModifier*grindModifier); //Run <-> sword follower (for posture?)
					}
				}
			}
		}
	}
	
	void LateUpdate() {
		if (Time.timeScale > 0 && !suppressSmoothing) {
			float doneSmoothing = Time.time - startedNewAnimationAt;
			float smootheningTime = currentAnim == RUN ? 0.05f : animationInterpolationTime;
			// Blends each bone from its pose at the animation switch toward the new pose. Weapons
			// are blended back toward their stored rest offsets instead.
			if (doneSmoothing < smootheningTime && !ragdollUpper && (prevAnim != SWIPEHORIZONTAL || currentAnim != SWIPEHORIZONTAL)) {
				float weight = doneSmoothing/smootheningTime;
				for (int i = 0; i < bodies.Count; i++) {
					if (bodies[i] && bodies[i].transform && bodies[i].transform.parent != null) {
						if (swordFollower && swordFollower.weapon && bodies[i] == swordFollower.weapon.transform) {
							bodies[i].transform.localPosition = Vector3.Slerp (bodies[i].transform.localPosition, weaponOff, weight);
							bodies[i].transform.localRotation = Quaternion.Slerp (bodies[i].transform.localRotation, weaponRot, weight);
						} else if (swordFollower && swordFollower.weaponL && bodies[i] == swordFollower.weaponL.transform) {
							bodies[i].transform.localPosition = Vector3.Slerp (bodies[i].transform.localPosition, weaponLOff, weight);
							bodies[i].transform.localRotation = Quaternion.Slerp (bodies[i].transform.localRotation, weaponLRot, weight);
						} else {
							bodies[i].localPosition = Vector3.Slerp (bodyStartPositions[i], bodies[i].transform.localPosition, weight);
							bodies[i].localRotation = Quaternion.Slerp (bodyStartRotations[i], bodies[i].transform.localRotation, weight);
						}
					}
				}
			} else {
				if (startedNewAnimationAt != Mathf.NegativeInfinity)
					startedNewAnimationAt = Mathf.NegativeInfinity;
			}
		}
		// Suppression lasts only one frame, so callers must request it again every frame.
		suppressSmoothing = false;
	}
	
	bool suppressSmoothing = false;
	
	public void SuppressSmoothing() {
		suppressSmoothing = true;
	}
	
	public bool IsSmoothingAnimation() {
		float doneSmoothing = Time.time - startedNewAnimationAt;
		float smootheningTime = currentAnim == RUN ? 0.05f : animationInterpolationTime;
		return !suppressSmoothing && (doneSmoothing < smootheningTime && !ragdollUpper && !(prevAnim == SWIPEHORIZONTAL && currentAnim == SWIPEHORIZONTAL));
	}
	
	public void RegisterBreakSword() {
		grindModifier = 1;
		//For the Impaler, restore speed modifier and increase sweep marker distance
		if (movement.gameObject.GetComponent<HealthScript>() && movement.gameObject.GetComponent<HealthScript>().enemyType == 6) { //Impaler (KLUDGE)
			AutomatedSwipeScript sweep = movement.gameObject.GetComponent<AutomatedSwipeScript>();
			if (sweep) {
				sweep.swipeDistance = 5;
				sweep.isMinion = false;
				swordFollower.sword.animSpeedModifier = 1;
				if (swordFollower.sword.broken) {
					swordFollower.sword.broken.GetComponent<SwordDescription>().animSpeedModifier = 1;
				}
				animRig.animation.RemoveClip("Run");
				animRig.animation.AddClip(impalerSecondaryRun, "Run");
				grindModifier = 1;
				speedModifier = 1;
				ContinueAnimation();
			}
		}
	}
}
