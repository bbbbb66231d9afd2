/*
 * Runs the transition from this ragdoll to a new standing body. For half a second it knocks the
 * player back, holds time at a quarter speed and eases the camera toward moveCameraTo. It then
 * spawns spawnInPlace once, named "The Sable King" with upper-body animations at 1.5x, destroys
 * the sword and schedules this object's removal after 8 seconds. After that it keeps the new body
 * still, eases the camera back to rest, hides the toDisable renderers from 0.4 seconds after the
 * spawn, and restores full speed once.
 */
using UnityEngine;

public class SableKingRagdollScript : MonoBehaviour {
    private MovementScript player;
    public Vector3 moveCameraTo;
    private Camera cam;

    public GameObject sword;

    public HealthScript spawnInPlace;
    private HealthScript spawned;

    /// <summary>
    /// Infinite until Start sets it, so nothing spawns before Start.
    /// </summary>
    private float spawnAt = Mathf.Infinity;
    public Renderer[] toDisable;
    private bool done = false;

    void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<MovementScript>();
        player.SetVelocity(-8);
        cam = Camera.mainCamera;
        spawnAt = Time.time + 0.5f;
    }
    
	void FixedUpdate () {
        // The cast to object compares the raw reference, so a spawned body that was later
        // destroyed still counts as spawned and is never spawned again.
        if (Time.time > spawnAt && (object) spawned == null) {
            Vector3 pos = GetComponent<RagdollScript>().torso.position;
            // Only x comes from the torso; height and depth stay at this object's values.
            pos.y = transform.position.y;
            pos.z = transform.position.z;
            spawned = Instantiate(spawnInPlace, pos, transform.rotation) as HealthScript;
            spawned.name = "The Sable King";
            foreach (AnimationState anim in spawned.GetComponentInChildren<UpperBodyPhysics>().animation) {
                anim.speed = 1.5f;
            }

            Destroy(sword);
            Destroy(gameObject, 8);
        }
        if (Time.time < spawnAt) {
            cam.transform.localPosition = Vector3.Slerp(cam.transform.localPosition, moveCameraTo, Time.deltaTime * 5);
        } else {
            if (spawned) {
                // Sets the new body's velocity to zero every physics step until this object is
                // destroyed.
                spawned.GetComponent<MovementScript>().SetVelocity(0);
            }
            cam.transform.localPosition = Vector3.Slerp(cam.transform.localPosition, Vector3.zero, Time.deltaTime);
        }
        if (Time.time > spawnAt + 0.4f) {
            foreach (Renderer r in toDisable) {
                r.enabled = false;
            }
        }

	}

    void LateUpdate () {
        if (Time.time < spawnAt + 0.5f) {
            // Until half a second after the spawn, the 0.25 speed is unlocked, set and locked
            // again every frame; afterwards it is unlocked and set to 1 a single time.
            TimeSlowManager.GetTimeSlowManager().UnLock();
            TimeSlowManager.GetTimeSlowManager().SetSpeed(0.25f);
            TimeSlowManager.GetTimeSlowManager().Lock();
        } else if (!done) {
            done = true;
            TimeSlowManager.GetTimeSlowManager().UnLock();
            TimeSlowManager.GetTimeSlowManager().SetSpeed(1);
        }
    }
}
