/*
 * Gates movers along a path: once active, any listed character or spawned mover found behind it on
 * its negative local x is slowed or stopped and reset to this node. It becomes active when every
 * activateOnDepleted spawn point is depleted or when a mover sits on the positive side. toSuppress
 * points stay suppressed until then and resume afterwards, and the first activation enables
 * toActivateOnPass objects.
 */
using UnityEngine;

public class WallScript : PathNode {
	public MovementScript[] characters;
	public SpawnPointScript[] spawnPoints;
	public float newSpeed;
	public bool activateOnPass, dontStop;
	public SpawnPointScript[] activateOnDepleted;
	public GameObject[] toActivateOnPass;
	public SpawnPointScript[] toSuppress;
	
	bool activated;
	float springPull = 5;
	bool firstActivated = true;
	
	// Use this for initialization
	void Start () {
		// Without activateOnPass the wall starts active; otherwise it waits for depletion or a
		// mover crossing.
		activated = !activateOnPass;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		bool resetAll = true;
		foreach (SpawnPointScript spawn in activateOnDepleted) {
			if (!spawn.Depleted()) {
				resetAll = false;
				break;
			}
		}
		// An empty activateOnDepleted leaves resetAll true, so the length check stops an empty
		// list from activating the wall.
		if (activateOnDepleted.Length > 0 && resetAll)
			activated = true;
		//Switching from here to scenes... activate new stuff on pass initially
		if (firstActivated && activated) {
			firstActivated = false;
			foreach (GameObject toActivate in toActivateOnPass) {
				toActivate.SetActiveRecursively(true);
			}
		}
		foreach (SpawnPointScript suppress in toSuppress) {
			if (suppress && suppress.enabled) {
				if (!activated) {
					suppress.Suppress();
				} else {
					suppress.active = true;
					suppress.Continue();
				}
			}
		}
		
		foreach (MovementScript spawn in characters) {
			if (spawn) {
				// Below -0.1 means more than 0.1 units behind along local right; a body 2 units
				// the other way gives -2.
				bool inFront = Vector3.Dot(spawn.rigidbody.position-transform.position, transform.TransformDirection(Vector3.right)) < -0.1f;
				
				if (inFront && activated) {
					if (!dontStop) {
						// A negative newSpeed is applied directly; zero or positive calls
						// SetMinVelocityForTime(0, 1) instead.
						if (newSpeed < 0)
							spawn.SetVelocity(newSpeed);
						else
							spawn.SetMinVelocityForTime(0, 1);
						spawn.ResetPosition(this);
					}
				} else if (!inFront) {
					activated = true;
				}
			}
		}
		//Fix: spawning objects after we reach
		foreach (SpawnPointScript point in spawnPoints) {
			if (point && point.enabled) {
				foreach (GameObject spawn in point.GetSpawnedObjects()) {
					if (spawn) {
						MovementScript mover = spawn.GetComponentInChildren<MovementScript>();
						if (mover) {
							bool inFront = Vector3.Dot(mover.rigidbody.position-transform.position, transform.TransformDirection(Vector3.right)) < -0.1f;
							
							if (inFront && activated) {
								if (!dontStop) {
									if (newSpeed < 0)
										mover.SetVelocity(newSpeed);
									else
										mover.SetMinVelocityForTime(0, 1);
									mover.ResetPosition(this);
								}
							} else if (!inFront) {
								activated = true;
							}
						}
					}
				}
			}
		}
	}
	
	public bool IsActive() {
		return activated;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawRay (transform.position-Vector3.up*10, Vector3.up*20);
		Gizmos.color = Color.red;
		Gizmos.DrawRay (transform.position, transform.TransformDirection(Vector3.right));
		Gizmos.DrawRay (transform.position+Vector3.up*2, transform.TransformDirection(Vector3.right));
	}
}
