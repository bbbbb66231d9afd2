/*
 * Swings a physics weapon attached by a hinge joint through a state machine. SwipeWeapon starts a
 * swipe; FixedUpdate then holds the swipe pose through build-up and pushes the weapon around the
 * hinge until it has turned 60 degrees. It then follows through to 300 degrees and returns to
 * rest. Hit damages each target at most once per swipe, and a weapon pressed against a physical
 * object for half a second is reset to rest.
 */
using UnityEngine;
using System.Collections;

public class SwordTriggerScript : MonoBehaviour {
  public float swipeStrength;
  public float buildUpTime;

  int swipe = 0;
  int swipeState = 0;
  // 0 - at rest position
  // 1 - start of swipe, immediately transition to build up
  // 2 - build up
  // 3 - swinging
  // 4 - follow through
  public const int AT_REST = 0;
  public const int SWIPE_START = 1;
  public const int BUILD_UP = 2;
  public const int SWIPING = 3;
  public const int FOLLOW_THROUGH = 4;
  
  public const int SWIPE_UP = 1;
  public const int SWIPE_DOWN = 2;

  public bool flipSwipe = false;
  public bool overrideBreakable = false;

  float stateStartTime;
  GameObject weapon;
  int previousState = -1;

  float previousRotation;
  float stateRotation;

  /// <summary>
  /// Incremented by every accepted swipe and compared with hitmap entries to allow one hit per
  /// target per swipe.
  /// </summary>
  int swipeId = -1;
  Hashtable hitmap = new Hashtable();

  public string weaponName = string.Empty;

  // Use this for initialization
  void Start () {
    if (weaponName != string.Empty) {
      SetWeapon(weaponName);
    }
  }

  public void SetWeapon(string weaponPrefab) {
    if (weapon != null) {
      Destroy(weapon);
    }
    weaponName = weaponPrefab;

    swipeState = AT_REST;

    // Loaded by resource path. Its SwordInfo is linked back to this script so Hit can be reached
    // from sword contacts, and the hinge joint drives its rigidbody.
    weapon = (GameObject)Instantiate((GameObject)Resources.Load(weaponPrefab));
    if (overrideBreakable)
    {
      weapon.GetComponent<SwordInfo>().breakable = false;
    }
    weapon.GetComponent<SwordInfo>().owner = this;
    hingeJoint.connectedBody = weapon.transform.rigidbody;
    
    ResetWeaponPosition ();
  }

  public GameObject GetWeapon() {
    return weapon;
  }

  public bool SwipeWeapon(int direction) {
    // A swipe starts only from rest; during a swipe this returns false.
    if (swipeState == AT_REST) {
      swipeState = SWIPE_START;
      swipe = direction;
      swipeId++;
      return true;
    }
    return false;
  }

  Vector3 GetOffset() {
    return weapon.transform.position - (transform.position + hingeJoint.anchor);
  }

  void ApplyRotationalTorque(float amount) {
    Vector3 axis = hingeJoint.axis;
    // Crossing the offset from the hinge with the hinge axis gives the tangent of the weapon's
    // circle, so the force turns the weapon around the hinge.
    Vector3 torqueDir = Vector3.Cross(GetOffset(), axis);
    
    weapon.transform.rigidbody.AddForce(torqueDir.normalized * amount);
  }

  void ResetWeaponPosition() {
    Vector3 offset = new Vector3(0, 0, 0);
    Vector3 rotation = new Vector3(0, 0, 0);
    
    // The rest pose is checked before the swipe direction, so the direction is ignored while at
    // rest. Rotations are Euler angles in degrees.
    if (swipeState == AT_REST) {
      offset = new Vector3(-1.5f, 1, 0);
      rotation = new Vector3(0, 0, 10);
    } else if (swipe == SWIPE_UP) {
      offset = new Vector3(-1, -0.7f, 0);
      rotation = new Vector3(180, 0, 0);
    } else if (swipe == SWIPE_DOWN) {
      offset = new Vector3(-1, 1.2f, 0);
      rotation = new Vector3(0, 0, 0);
    }
    
    // Mirroring negates the horizontal offset and turns the weapon 180 degrees about the vertical
    // axis.
    if (flipSwipe) {
      offset.x *= -1;
      rotation.y += 180;
    }

    // HACKS
    hingeJoint.gameObject.active = false;

    weapon.transform.position = offset + transform.position;
    weapon.transform.rotation = Quaternion.Euler(rotation);

    // MORE HACKS
    hingeJoint.gameObject.active = true;
  }
  
  void FixedUpdate() {
    if (!hingeJoint || !weapon) {
      return;
    }

    // Entering a new state restarts the rotation count and the state timer. NaN marks that no
    // earlier angle exists yet.
    if (swipeState != previousState) {
      previousRotation = Mathf.NaN;
      stateRotation = 0;
      stateStartTime = Time.time;
    }

    hingeJoint.useSpring = false;

    Vector3 axis = new Vector3(1, 0, 0);
    float rotation = hingeJoint.angle;

    if (!float.IsNaN(previousRotation)) {
      // DeltaAngle wraps across ±180, so a move from 170 to -170 adds 20 degrees in magnitude, not
      // 340.
      float delta = Mathf.DeltaAngle(rotation, previousRotation);
      stateRotation += delta;
    }

    previousRotation = rotation;

    // This is recorded before the transitions below, so a state changed this step counts as new on
    // the next one and resets the counters.
    previousState = swipeState;
    if (swipeState == AT_REST) {
      hingeJoint.useSpring = true; 
    } else if (swipeState == SWIPE_START) {
      // Start and build-up hold the weapon in the swipe pose every step. Build-up lasts
      // buildUpTime seconds.
      ResetWeaponPosition (); 
      swipeState = BUILD_UP;
    } else if (swipeState == BUILD_UP) {
      ResetWeaponPosition ();
      if (Time.time - stateStartTime > buildUpTime) {
        swipeState = SWIPING;
      }
    } else if (swipeState >= SWIPING) {
      // Torque is applied only on steps without a transition. Follow-through begins after 60
      // degrees of accumulated turn, and the return to rest after 300.
      if (swipeState == SWIPING && Mathf.Abs(stateRotation) > 60) {
        swipeState = FOLLOW_THROUGH;
      } else if (swipeState == FOLLOW_THROUGH && Mathf.Abs(stateRotation) > 300) {
        swipeState = AT_REST;
        ResetWeaponPosition();
      } else if (swipe == SWIPE_DOWN) {
        // Dividing by the fixed step makes each step's push equal swipeStrength whatever the step
        // length. The sign flips for mirrored weapons and for upward swipes.
        ApplyRotationalTorque (swipeStrength * (flipSwipe ? -1 : 1) / Time.fixedDeltaTime);
      } else if (swipe == SWIPE_UP) {
        ApplyRotationalTorque (-swipeStrength * (flipSwipe ? -1 : 1) / Time.fixedDeltaTime);
      }
    }
  }

  bool HasHit(HealthScript hit) {
    // Returns true only if this target was already hit during the current swipeId. Otherwise it
    // records the current swipe and reports a fresh hit.
    if (!hitmap.ContainsKey(hit)) {
      hitmap.Add(hit, swipeId);
      return false;
    }

    if ((int)hitmap[hit] < swipeId) {
      hitmap[hit] = swipeId;
      return false;
    }
    return true;
  }

  public void Hit(HealthScript hittingObject, MovementScript hittingMovement) {
    // Slow contact does nothing. Because this check comes before HasHit, a slow touch does not use
    // up the swipe's one hit on that target.
    if (weapon.rigidbody.velocity.magnitude < 5.0f) {
      return;
    }
    if (HasHit(hittingObject)) {
      return;
    }

    hittingObject.Hit(weapon.GetComponent<SwordInfo>().swordStrength,hittingObject.enemyType,swipe);
    // Knocks the target back with a velocity of -8.
    hittingMovement.SetVelocity(-8);
  }

  void OnDestroy() {
    if (weapon) {
      // The weapon outlives this script by 10 seconds.
      Destroy(weapon, 10.0f);
    }
  }

  public float GetWeaponHealthPercentage() {
    if (weapon == null) {
      // -1 means there is no weapon.
      return -1;
    }
    SwordInfo info = weapon.GetComponent<SwordInfo>();
    return info.GetSwordHealthPercentage();
  }

  Hashtable physicalCollisions = new Hashtable();

  void OnCollisionEnter(Collision collision) {
    // Removing first lets Add replace an entry left from an earlier contact, since Hashtable.Add
    // throws on a duplicate key.
    physicalCollisions.Remove(collision.gameObject);
    physicalCollisions.Add(collision.gameObject, Time.time);
  }

  void OnCollisionStay(Collision collision) {
    object since = physicalCollisions[collision.gameObject];
    // A contact lasting over half a second aborts the swipe. Removing the entry stops this from
    // repeating until a new contact begins.
    if (since != null && Time.time - (float)since > 0.5f) {
      swipeState = AT_REST;
      physicalCollisions.Remove(collision.gameObject);
      ResetWeaponPosition();
    }
  }

  void OnCollisionExit(Collision collision) {
    physicalCollisions.Remove(collision.gameObject);
  }
}
