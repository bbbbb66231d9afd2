/*
 * Keeps one equipped sword physically tracking its owner's hand and turns the rig's animation
 * state and blade collisions into parries, grinding, recoil and damage. Equipping (SetSword)
 * clones a sword description, parents its mesh to the active hand, applies buffs and makes its
 * colliders ignore the owner. Each physics step, FixedUpdate pushes this rigidbody toward the
 * hand's rigidbody with a force and copies the hand's rotation. Swipe state is stored as an int,
 * but GetState reinterprets it from the rig's animation time, so IsSwiping and IsDefending can
 * change results and bump swipeID as the animation advances. The collision callbacks fill the
 * hitting set, which FixedUpdate prunes before letting the rig's animation continue.
 */
using UnityEngine;
using System.Collections.Generic;
public class SwordFollowerScript : MonoBehaviour {
	// Sword States
	public const int STOPPED = 0;
	public const int SWIPING = 1;
	public const int DEFENSIVE = 2;
	public const int DEF_SWIPE = 3;
	
	
	public UpperBodyPhysics bodyRig;
	public bool isPlayer;
	public GameObject owner;
	public GameObject weapon;
	public GameObject weaponL;
	public bool rightHand = true;
	public SwordDescription sword;
	private Vector3 origOff;
	private Quaternion origRot;
	public float strength;
	public float slideBack = 5;
	public bool createRandomName;
	public TextAsset swordFirst;
	public TextAsset swordEnd;
	public string replacedSwordName;
	public ParticleSystem powerReadyParticleSystem;
	public UIInteractivePanel swordPowerVignetteTop;
	public bool fireBuffed = false;
	public bool extraFireBuffed = false;
	public float swordStrengthMultiplier = 1;
	public float startSwipeAt;
	public float stopSwipeAt;
	
	private GameObject swordMesh;
	/// <summary>
	/// Swords currently touching this one; while it is non-empty, FixedUpdate does not call
	/// ContinueAnimation on the rig.
	/// </summary>
	private HashSet<SwordFollowerScript> hitting = new HashSet<SwordFollowerScript>();
	private float collisionStart = -1;
	private float collisionHurt;
	private int state;
	private int swipeID;
	/// <summary>
	/// Swipe ID of an opposing swing that this sword blocked or ground against; -1 means none, and
	/// SwipeParried compares against it.
	/// </summary>
	private int swipeParried = -1;
	private bool playedSound;
	private bool started;
	private bool setIgnoreCollision;
	/// <summary>
	/// Negative infinity makes IsPowerActive false until UsePower is first called.
	/// </summary>
	private float powerLastUsedAt = float.NegativeInfinity;
	/// <summary>
	/// Animation-time window of a defensive swipe; outside 0.15..0.75 GetState reports it as a
	/// plain SWIPING.
	/// </summary>
	private float defensiveStartWindow = 0.15f;
	private float defensiveEndWindow = 0.75f;
	private ParticleEmitter sparks;
	
	void Start () {
	}
	
	/// <summary>
	/// Replaces any equipped clone with a fresh Instantiate copy of toSet, so damage multipliers
	/// below change only the copy.
	/// </summary>
	private void SetSwordLocal (SwordDescription toSet) {
		rightHand = true;
		if (swordMesh) {
			Destroy(swordMesh);
			Destroy(sword.gameObject);
		}
		sword = (SwordDescription)Instantiate(toSet);
		swordMesh = sword.mesh;
		// The mesh's authored pose is remembered here so ResetPosition can reapply it under
		// whichever hand holds the sword.
		origOff = swordMesh.transform.localPosition;
		origRot = swordMesh.transform.localRotation;
		ResetPosition();
		this.rigidbody.mass = sword.mass;
		if (createRandomName) {
			// Names are one random line from each text asset joined with no separator.
			string[] first = swordFirst.text.Split('\n');
			string[] last = swordEnd.text.Split('\n');
			sword.name = first[Random.Range(0, first.Length)] + last[Random.Range(0, last.Length)];
		}
		else if (replacedSwordName != string.Empty) {
			sword.name = replacedSwordName;
		}
		setIgnoreCollision = false;
		// A disabled collider is only flagged here, and FixedUpdate repeats this loop once the
		// owner's collider is enabled.
		foreach (Collider col in GetComponentsInChildren<Collider>()) {
			if (!col.enabled) {
				setIgnoreCollision = true;
			}
			else {
				Physics.IgnoreCollision(col, owner.collider);
			}
		}
		if (fireBuffed && sword.fireBuff) {
			// A nonzero strength keeps OnCollisionEnter from throwing this swing into the ragdoll
			// recoil.
			strength = 1;
			if (extraFireBuffed && sword.extraFireBuff) {
				sword.extraFireBuff.Play();
				// The extra buff triples damage and the normal buff multiplies it by 1.5; when no
				// buff applies, both flags are cleared.
				sword.damage *= 3f;
				if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
					owner.name = "Charnel " + owner.name;
				}
			}
			else {
				sword.fireBuff.Play();
				sword.damage *= 1.5f;
				extraFireBuffed = false;
				if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
					owner.name = "Blazing " + owner.name;
				}
			}
		}
		else {
			fireBuffed = false;
			extraFireBuffed = false;
		}
		// Versus-mode materials take their team from the parent's controllerNumber.
		if(transform.parent && transform.parent.GetComponent<PlayerControlledEnemy>()) {
			int number = transform.parent.GetComponent<PlayerControlledEnemy>().controllerNumber;
			foreach(VersusSwapMaterial swap in sword.mesh.GetComponentsInChildren<VersusSwapMaterial>()) {
				swap.SetTeam(number);
			}
		}
	}
	
	// Sword power
	public bool IsPowerActive () {
		if (sword && sword.power) {
			return (Time.time - powerLastUsedAt) < sword.power.powerTime;
		}
		return false;
	}
	// Checks if power can be used BEFORE calling
	public void UsePower () {
		if (sword && sword.power) {
			powerLastUsedAt = Time.time;
			sword.power.UsePower(owner.GetComponentInChildren<UpperBodyPhysics>());
		}
	}
	
	public float GetAnimSpeedModifier () {
		// Zero or negative modifiers fall back to normal speed 1.
		if (sword && sword.animSpeedModifier > 0) {
			return sword.animSpeedModifier;
		}
		return 1;
	}
	
	
	private void ResetPosition() {
		// Nothing is repositioned until both a rig and a sword exist.
		if (bodyRig && sword) {
			sword.transform.parent = transform;
			sword.transform.localPosition = Vector3.zero;
			sword.transform.localRotation = Quaternion.identity;
			if (weaponL && !rightHand) {
				if (powerReadyParticleSystem) {
					powerReadyParticleSystem.transform.parent = weaponL.transform;
					powerReadyParticleSystem.transform.localPosition = Vector3.zero;
					powerReadyParticleSystem.transform.localRotation = Quaternion.Euler(-90, 0, 0);
				}
				swordMesh.transform.parent = weaponL.transform;
				// Shifts the mesh so the hilt lands on the hand: origOff (0,0,0), hilt at
				// (0,0.5,0), sword scale 2 gives local position (0,-1,0).
				swordMesh.transform.localPosition = origOff - sword.hilt.transform.localPosition * sword.transform.localScale.x;
				swordMesh.transform.localRotation = origRot;
			}
			else {
				if (powerReadyParticleSystem) {
					powerReadyParticleSystem.transform.parent = weapon.transform;
					powerReadyParticleSystem.transform.localPosition = Vector3.zero;
					powerReadyParticleSystem.transform.localRotation = Quaternion.Euler(-90, 0, 0);
				}
				swordMesh.transform.parent = weapon.transform;
				swordMesh.transform.localPosition = origOff - sword.hilt.transform.localPosition * sword.transform.localScale.x;
				swordMesh.transform.localRotation = origRot;
			}
			sword.owner = this;
		}
	}
	
	public void SetSword () {
		SetSword(sword);
	}
	
	public void ParrySwipe (int swipeID) {
		if (!sword.cannotGrind) {
			swipeParried = swipeID;
		}
	}
	
	public void SetSword (SwordDescription toSet) {
		// Clears any parry and stopped state and restores normal rig speed before the sword is
		// swapped or removed.
		swipeParried = -1;
		state = STOPPED;
		bodyRig.SetSpeedModifier(1);
		if (toSet == null) {
			Destroy(swordMesh);
			Destroy(sword.gameObject);
			sword = null;
		}
		else {
			SetSwordLocal(toSet);
		}
	}
	
	public void DetachFromOwner () {
		if (bodyRig && sword && swordMesh) {
			// Clearing bodyRig stops FixedUpdate from pulling the dropped sword back toward the
			// hand.
			bodyRig = null;
			swordMesh.transform.parent = sword.transform;
			sword.Drop();
			sword.transform.parent = null;
			transform.parent = null;
			Destroy(gameObject);
		}
	}
	
	public void SetHand (bool right) {
		if (TimeSlowManager.GetTimeSlowManager().IsPaused()) return;
		// Hand changes before the first unpaused Update are ignored.
		if (started && right != rightHand) {
			rightHand = right;
			ResetPosition();
		}
	}
	
	void Update () {
		if (TimeSlowManager.GetTimeSlowManager().IsPaused()) return;
		if (!started) {
			started = true;
			// For non-players, the sword assigned in the inspector acts as a template and is
			// cloned on the first unpaused frame.
			if (!isPlayer) {
				SetSword();
			}
		}
	}
	
	private void FixedUpdate () {
		if (TimeSlowManager.GetTimeSlowManager().IsPaused()) return;
		// Drops swords that are destroyed, lack a sword, have no owner or no HealthScript, or
		// whose owner is dead.
		hitting.RemoveWhere(s => (
			!s || !s.owner || !s.owner.GetComponent<HealthScript>() || s.owner.GetComponent<HealthScript>().IsDead() || !s.sword
		));
		if (hitting.Count == 0 && bodyRig) {
			bodyRig.ContinueAnimation();
		}
		// Cheap but fast check to disable collisions against a disabled myclone
		if (setIgnoreCollision && owner.collider.enabled) {
			setIgnoreCollision = false;
			foreach (Collider col in GetComponentsInChildren<Collider>()) {
				if (!col.enabled) {
					setIgnoreCollision = true;
				}
				else {
					Physics.IgnoreCollision(col, owner.collider);
				}
			}
		}
		// The swipe sound plays once per swipe, only when GetState agrees with the stored state,
		// so not before startSwipeAt or outside the defensive window.
		if (GetState() == state && state > STOPPED && !playedSound) {
			if (sword) {
				sword.StartSwipeSound();
			}
			playedSound = true;
		}
		GameObject currentWeapon = weapon;
		if (weaponL && !rightHand) {
			currentWeapon = weaponL;
		}
		if (bodyRig) {
			Vector3 dirToPhysicsCenter = currentWeapon.rigidbody.position - rigidbody.position;
			// In FixedUpdate, Time.deltaTime is the fixed step, and targetAcc reduces to d/dt² −
			// v/dt; offset 0.1 with dt 0.02 and v 0 gives 250 acceleration, scaled by mass into a
			// force.
			Vector3 idealVelocity = 2f * dirToPhysicsCenter / Time.deltaTime - rigidbody.velocity;
			Vector3 targetAcc = (idealVelocity - rigidbody.velocity) / Time.deltaTime / 2f;
			// Rotation is copied directly rather than driven by torque, so angular velocity is
			// zeroed to stop it from drifting.
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.rotation = currentWeapon.rigidbody.rotation;
			rigidbody.AddForce(targetAcc * rigidbody.mass);
		}
	}
	
	public bool IsSwiping () {
		return GetState() == SWIPING || GetState() == DEF_SWIPE;
	}
	
	public bool IsDefending () {
		// Also true for DEF_SWIPE, but only while GetState has not downgraded it to SWIPING.
		return GetState() >= DEFENSIVE;
	}
	
	/// <summary>
	/// Besides returning a state, this clears playedSound and may end the swipe: past stopSwipeAt
	/// it permanently stops and bumps swipeID.
	/// </summary>
	private int GetState () {
		if (sword && bodyRig && (state == SWIPING || state == DEF_SWIPE)) {
			float time = bodyRig.GetAnimationTime();
			
			if (state == DEF_SWIPE) {
				if (time < defensiveStartWindow || time > defensiveEndWindow) {
					return SWIPING;
				}
			}
			
			if (startSwipeAt > 0 && bodyRig.GetAnimationTime() < startSwipeAt) {
				playedSound = false;
				return STOPPED;
			}
			
			if (stopSwipeAt > 0 && bodyRig.GetAnimationTime() > stopSwipeAt) {
				state = STOPPED;
				swipeID++;
				playedSound = false;
				return STOPPED;
			}
			
			// A blade ahead of the rig's parent along this direction reads as STOPPED for this
			// call only, leaving state unchanged but incrementing swipeID on each such call.
			if (Vector3.Dot(transform.position - bodyRig.transform.parent.position, bodyRig.transform.InverseTransformDirection(Vector3.forward)) > 0) {
				swipeID++;
				playedSound = false;
				return STOPPED;
			}
		}
		return state;
	}
	
	public int GetSwipeID () {
		return swipeID;
	}
	
	public bool SwipeParried (int swipe) {
		return swipeParried == swipe;
	}
	
	public void SetState (int swordState) {
		// Only players may use defensive swipes; others get a normal swipe.
		if (swordState == DEF_SWIPE && !isPlayer) {
			swordState = SWIPING;
		}
		playedSound = false;
		swipeParried = -1;
		state = swordState;
		// A new ID per swipe lets parries recorded against an earlier swing stop matching.
		swipeID++;
	}
	
	private void OnCollisionEnter (Collision collision) {
		SwordFollowerScript otherSword = SwordDescription.GetSwordHolderFromCollider(collision.collider);
		bool alreadyParried = false;
		// Only a swing without strength gets knocked into the ragdoll recoil, and only on an
		// impact harder than 4 against a moving or unknown blade.
		if (strength <= 0 && bodyRig && IsSwiping() && !bodyRig.IsSmoothingAnimation()) {
			if (collision.impactForceSum.magnitude > 4) {
				// A blade whose GetState is STOPPED does not trigger the recoil; clearing
				// swipeParried means the recoil does not count as a parry.
				if (!otherSword || otherSword.GetState() != STOPPED) {
					bodyRig.StartNewAnimation(UpperBodyPhysics.RAGDOLL, 0.5f);
					swipeParried = -1;
					alreadyParried = true;
				}
			}
		}
		if (otherSword && otherSword.sword) {
			hitting.Add(otherSword);
			if (!alreadyParried) {
				if (!otherSword.sword.cannotGrind) {
					if (otherSword.IsSwiping() && IsSwiping()) {
						// Two swinging blades, or this one held defensively, record the other
						// swing as parried and slow the rig with a 0.05 grind modifier.
						swipeParried = otherSword.GetSwipeID();
						if (bodyRig) bodyRig.grindModifier = 0.05f;
					}
					else if (GetState() == DEFENSIVE) {
						swipeParried = otherSword.GetSwipeID();
						if (bodyRig) bodyRig.grindModifier = 0.05f;
					}
				}
			}
			if (otherSword.owner) {
				// Sparks are emitted only if the other owner has not been hit in the last 3
				// seconds.
				if (sword.sparks && (Time.time - otherSword.owner.GetComponent<HealthScript>().GetLastHitTime()) > 3) {
					if (!sparks) {
						sparks = ((GameObject)Instantiate(sword.sparks)).GetComponent<ParticleEmitter>();
					}
					sparks.emit = true;
					sparks.transform.position = collision.contacts[0].point;
					sparks.transform.rotation = Quaternion.identity;
				}
				else if (sparks) {
					sparks.emit = false;
				}
				otherSword.sword.ClangSwordSound();
				if (otherSword.IsSwiping()) {
					// This sword is hit by an opposing swing with damage divided by
					// swordStrengthMultiplier, so a multiplier of 2 halves it; a sword with no
					// owner always hits it.
					sword.Hit(otherSword.gameObject, otherSword.sword.GetSwordDamage() / swordStrengthMultiplier);
				}
			}
			else if (otherSword.sword) {
				sword.Hit(otherSword.gameObject, otherSword.sword.GetSwordDamage() / swordStrengthMultiplier);
			}
		}
	}
	
	private void OnCollisionStay (Collision collision) {
		if (!sword || !PlayerStats.GetPlayerStats()) return;
		SwordFollowerScript otherSword = SwordDescription.GetSwordHolderFromCollider(collision.collider);
		if (otherSword && otherSword.sword) {
			// If we just entered collision and didn't exit then we are already hitting, so add anyway to pretend we exited and re-entered
			hitting.Add(otherSword);
			
			// Sparks
			if (sword.sparks && collision.contacts.Length > 0) {
				int oppType = owner.GetComponent<HealthScript>().enemyType;
				if (oppType > 0 && !sword.cannotGrind) {
					// collisionStart marks when the grind began and is reset by OnCollisionExit,
					// so the registered grind time grows across stay callbacks.
					if (collisionStart < 0) {
						collisionStart = Time.time;
						collisionHurt = collisionStart;
					}
					PlayerStats.GetPlayerStats().RegisterSwordGrind(oppType, Time.time - collisionStart, GetSwipeID());
					otherSword.sword.ReleaseSwordSound();
					// For enemy type 6 the owner takes 1 damage at most once per 0.2 seconds of
					// grinding.
					if (Time.time - collisionHurt >= 0.2) {
						if (oppType == 6) {
							owner.GetComponent<HealthScript>().Hit(1f, 0, -1, false);
						}
						collisionHurt = Time.time;
					}
				}
			}
		}
		if (otherSword && otherSword.IsSwiping() && bodyRig && transform.parent) {
			// With the default slideBack of 5, an opposing swing sets the parent's velocity to -1.
			transform.parent.GetComponent<MovementScript>().SetVelocity(-slideBack / 5);
		}
	}
	
	private void OnCollisionExit (Collision collision) {
		collisionStart = -1;
		if (sparks) {
			sparks.emit = false;
		}
		if (bodyRig) {
			bodyRig.ContinueAnimation();
		}
		SwordFollowerScript otherSword = SwordDescription.GetSwordHolderFromCollider(collision.collider);
		if (otherSword && otherSword.sword) {
			hitting.Remove(otherSword);
		}
	}
	
	void OnDestroy () {
		if (sparks) {
			Destroy(sparks.gameObject);
		}
	}
	
	public void BreakSword () {
		sword.BreakSword(Vector3.zero);
	}
	
	public void Hit (HealthScript toHit, bool otherDefending, int swipeType) {
		// A defending target takes neither damage nor bleeding; damage 30 gives three bleed parts
		// of 5.
		if (!otherDefending) {
			// A player's downward swipe also adds bleeding totalling half the sword's damage over 3
			// parts.
			if (swipeType == UpperBodyPhysics.SWIPEDOWN && isPlayer) {
				toHit.Bleed(sword.damage * .5f / 3, 3);
			}
			toHit.Hit(sword.damage, owner.GetComponent<HealthScript>().enemyType, swipeType);
		}
	}
}
