/*
 * Describes one held sword: its health, damage, sounds, replacement prefabs and owning
 * SwordFollowerScript. Hit lowers health, while BreakSword records stats and sets a break flag;
 * Drop sets a drop flag. Update acts on those flags on the next frame, either swapping in the
 * broken sword or detaching a falling copy, then destroys this object. A static cache maps
 * colliders to their sword holder, and timed multipliers scale the sword damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwordDescription : MonoBehaviour {
  /// <summary>
  /// One timed damage multiplier; val applies while Time.time is before until.
  /// </summary>
  public struct Multiplier {
    public float val;
    public float until;
  }
  public GameObject sparks;
  public GameObject mesh;
  public GameObject broken;
  public GameObject hilt;
  public GameObject dropped;

  public float health;
  public float mass;
  public float damage;
  public float swordDamage;
  public float animSpeedModifier;
  public Power power;
  public GameObject powerEmitter;
 
  public SwordFollowerScript owner;

  Vector3 breakDirection;
  bool doDrop = false;
  bool doBreak = false;
  float startHealth;
  int breakEnemyType;
  int breakSwipeID;

  public float startChainBuffer;
  public float endChainBuffer;

  /// <summary>
  /// The animation time at which a swipe strikes the ground. A negative value turns off the
  /// ground-hit sound.
  /// </summary>
  public float groundHitTime = -1.0f;
  bool didGroundSwipeSound = false;

  public ParticleSystem fireBuff;
  public ParticleSystem extraFireBuff;

  public AudioClip[] clangs;
  public AudioClip[] swipe;
  public AudioClip[] powerSwipe;
  public AudioClip groundHit;
  public AudioClip swordReleaseSound;

  public bool killDisappearImmediately = false;
  public bool cannotGrind = false;

  // Use this for initialization
  void Start () {
    // Baseline for GetHealthPercentage, captured once so later damage shows as a falling fraction.
    startHealth = health;
  }

  List<Multiplier> swordDamageMultipliers = new List<Multiplier>();

  // Update is called once per frame
  void Update () {
    if (owner && owner.owner && owner.bodyRig && groundHitTime >= 0 && groundHit) {
      float animTime = owner.bodyRig.GetAnimationTime();
      // The flag rearms when the animation time drops back below groundHitTime, so each swipe that
      // passes that point plays the sound once.
      if (!didGroundSwipeSound && owner.IsSwiping() && animTime >= groundHitTime) {
	didGroundSwipeSound = true;
	audio.PlayOneShot(groundHit, 5.0f);
      } else if (didGroundSwipeSound && animTime < groundHitTime) {
	didGroundSwipeSound = false;
      }
    }

    if (doDrop) {
      // With no dropped prefab, the sword's own rendered mesh is detached and given a rigidbody
      // and collider so it falls. The fire buff moves onto it with emission off.
      if (!dropped) {
	GameObject fallen = mesh.GetComponentInChildren<MeshRenderer>().gameObject;
	fallen.AddComponent<Rigidbody>();
	fallen.AddComponent<BoxCollider>();
	fallen.layer = LayerMask.NameToLayer("Default");
	fallen.transform.parent = null;
	if (fireBuff) {
	  fireBuff.transform.parent = fallen.transform;
	  fireBuff.enableEmission = false;
	}

	Destroy(fallen, 4);
      } else if (dropped) {
	GameObject fallen = (GameObject)Instantiate(dropped, transform.position, transform.rotation);
	if (fireBuff) {
	  fireBuff.transform.parent = fallen.transform;
	  fireBuff.enableEmission = false;
	}
	Destroy(fallen, 4);
      }

      Destroy(this.gameObject);
    } else if (doBreak && broken) {
      if (PlayerStats.GetPlayerStats()) {
	PlayerStats.GetPlayerStats().RegisterBreakSword(breakEnemyType, breakSwipeID);
      }

      // The broken prefab must carry its own SwordDescription, which becomes the owner's sword.
      // Any rigidbody pieces under it are detached and cleared after 4 seconds.
      if (broken.GetComponent<SwordDescription>()) {
	owner.SetSword(broken.GetComponent<SwordDescription>());

	foreach (Rigidbody r in owner.sword.GetComponentsInChildren<Rigidbody>()) {
	  r.transform.parent = null;
	  Destroy (r.gameObject, 4);
	}

      } else {
	print ("SwordDescription -- THIS IS BAD...");
      }
      Destroy(this.gameObject);
    }
  }

  /// <summary>
  /// Shared by all swords. Entries are only ever added, so a resolved collider keeps its result for
  /// the rest of the run.
  /// </summary>
  static Dictionary<Collider, SwordFollowerScript> colliderToParent;
  
  public void Drop() {
    doDrop = true;
  }

  public static SwordFollowerScript GetSwordHolderFromCollider(Collider root) {
    if (!root) {
      return null;
    }

    if (colliderToParent == null) {
      colliderToParent = new Dictionary<Collider,SwordFollowerScript>();
    }

    // Cached results can be null when the sword had no SwordFollowerScript parent.
    if (colliderToParent.ContainsKey(root)) {
      return colliderToParent[root];
    }

    SwordDescription desc = root.GetComponent<SwordDescription>();
    int count = 0;
    // Climbs through parents' colliders looking for a SwordDescription. The search fails when a
    // parent has no collider, and after three ancestors without one the next miss also fails.
    while (!desc) {
      if (!root.transform.parent) {
	return null;
      }
      root = root.transform.parent.collider;
      if (!root) {
	return null;
      }
      
      desc = root.GetComponent<SwordDescription>();
      if (!desc && count++ == 3) {
	return null;
      }
    }

    SwordFollowerScript output = null;
    if (desc.transform.parent) {
      output = desc.transform.parent.GetComponent<SwordFollowerScript>();
    }
    // root now refers to the collider that carried the SwordDescription, so that collider becomes
    // the key.
    colliderToParent[root] = output;
    return output;
  }

  float lastTime;

  float lastClang;

  public void Hit(GameObject hitter, float amount) {
    health -= amount;
    // A fire-buffed sword never breaks, though its health keeps falling. The break direction comes
    // from the hitter's rigidbody velocity.
    if (health <= 0 && owner && owner.fireBuffed == false) {
      BreakSword(hitter.rigidbody.velocity.normalized);
    }
  }

  public void BreakSword(Vector3 direction) {
    breakDirection = direction;

    // Enemy type and swipe ID are captured now because the stats call happens later, in Update.
    breakEnemyType = owner.owner.GetComponent<HealthScript>().enemyType;
    breakSwipeID = owner.GetSwipeID();
    doBreak = true;
    
    if (owner.owner.GetComponent<HealthScript>() && owner.owner.GetComponent<HealthScript>().shield) {
      owner.owner.GetComponent<HealthScript>().shield.RegisterBreakSword();
    }

    if (owner && owner.bodyRig) {
      owner.bodyRig.RegisterBreakSword();
    }
    
    
  }
  
  public float GetHealthPercentage() {
    // For example, 30 of 120 health gives 0.25.
    return health / startHealth;
  }
  public float GetSwordDamage()
  {
    float retVal = swordDamage;
    // Expired multipliers stay in the list but are skipped, and active ones compound. A base of 10
    // with 2 and 1.5 active gives 30.
    foreach (Multiplier m in swordDamageMultipliers) {
      if (Time.time < m.until) {
	retVal *= m.val;
      }
    }
    return retVal;
  }
  
  public void AddSwordDamageMultiplier(float strength, float until)
  {
    Multiplier m;
    m.val = strength;
    m.until = until;
    swordDamageMultipliers.Add(m);
  }

  public void StartSwipeSound() {
    if (swipe.Length > 0 && audio && audio.enabled) {
      // A swipe sound already playing is not cut off.
      if (!audio.isPlaying) {
	audio.Stop();
	int index = Random.Range(0, swipe.Length);
        audio.pitch = Random.value * 0.5f + 0.5f;
	// index is drawn from swipe and drawn again from powerSwipe when the power clip is used, so
	// each array is indexed within its own length.
	if (powerSwipe.Length > 0 && owner.IsPowerActive()) {
	  index = Random.Range(0, powerSwipe.Length);
	  audio.clip = powerSwipe[index];
	} else {
	  audio.clip = swipe[index];
	}
	
	audio.Play();
      }
    }
  }

  public void ClangSwordSound() {
    if (clangs.Length > 0) {
      // No clang while the owner's hit clip is playing. Otherwise clangs are at least 0.5 seconds
      // apart, with pitch between 0.75 and 1.25.
      if (owner.owner.audio.clip == owner.owner.GetComponent<HealthScript>().hitClip && owner.owner.audio.isPlaying) {
      } else if (Time.time - lastClang > 0.5) {
        int index = Random.Range(0, clangs.Length);
	lastClang = Time.time;
        audio.pitch = Random.value * 0.5f + 0.75f;
        audio.clip = clangs[index];
        audio.Play();
      }
    }
  }

  public void ReleaseSwordSound()
  {
  }
}
