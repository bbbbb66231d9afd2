/*
 * Moves a character each physics step along its path, or along its facing when it has no path,
 * with velocity growing by acceleration and capped at maxVelocity. Update only plays footsteps and
 * places dust from foot heights. Each non-player registers once with the player's MovementScript.
 * The player uses that list to stop the closest enemy ahead while slowing itself, or to hit one it
 * has passed with infinite damage. Before the player's PlayerScript has started, FixedUpdate holds
 * velocity at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovementScript : PathMover {
	public const int MOVING = 0;
	public const int STAGGERED = 1;
	public const int RAGDOLLIN = 2;
	
	public float startSpeed;
	public float acceleration;
	public float maxVelocity;
	public bool returnToStart;
	public bool still;
		
	private float _velocity; //is the actual, or what you should set if you want
	private Vector3 startPosition;
	
	public Transform leftFoot;
	public Transform rightFoot;
	private bool resetLeft = true;
	private bool resetRight = true;
	public bool player = false;
	public bool runUpToSpot = false;
	
	public bool giant = false;
	
	public float slowDownDist = 2.4f;
	private bool resetPosition = false;
	private Vector3 nextPosition;
	
	//*****dust trails
	public GameObject dustKickup;
	private GameObject dustKickL;
	private GameObject dustKickR;
	
	private GameObject mainPlayer;
	
	private float minVelo = 0;
	private float resetVelocityUntil = float.NegativeInfinity;
	
	private bool addedSelf = false;
	private List<MovementScript> enemies;
	
	private float yPos = float.PositiveInfinity;
	
	// Use this for initialization
	void Start () {
		_velocity = startSpeed;
		mainPlayer = GameObject.Find("Player");
		
		if(rigidbody != null)
			startPosition = transform.position;
		
		if(dustKickup) {	
			SetDust(dustKickup);
		}

		enemies = new List<MovementScript>();
	}
	
	public void AddEnemy(MovementScript enem) {
		enemies.Add(enem);
	}
	
	public void SetDust(GameObject newDust) {
		if(dustKickL)
			Destroy(dustKickL);
		// Each foot gets its own emitter object, spawned at the origin with emission off. Update
		// moves it under the foot, and OnDestroy removes both.
		dustKickL = (GameObject)Instantiate(newDust, Vector3.zero, Quaternion.identity);
		dustKickL.particleEmitter.emit = false;
		
		if(dustKickR)
			Destroy(dustKickR);
		dustKickR = (GameObject)Instantiate(newDust, Vector3.zero, Quaternion.identity);
		dustKickR.particleEmitter.emit = false;
	}
	
	void OnDestroy() {
		Destroy(dustKickL);
		Destroy(dustKickR);
	}
	
	// Update is called once per frame
	void Update () {
		if(!mainPlayer) {
			if(player) {
				mainPlayer = gameObject;
			}
			else
				mainPlayer = GameObject.FindGameObjectWithTag("Player");
		}


		// Expects the found player object to carry a PlayerScript; until it reports Started, no
		// footstep or dust work runs.
		if(mainPlayer && !mainPlayer.GetComponent<PlayerScript>().Started())
			return;
		if(leftFoot && rightFoot) {
			float distanceLeft = leftFoot.transform.position.y - transform.position.y;
			float distanceRight = rightFoot.transform.position.y - transform.position.y;
			// The two heights form hysteresis: a step sounds when the foot falls below
			// dustDistance and re-arms only at dustDistanceMin or above. For a normal character, a
			// height of 0.02 plays, 0.04 neither plays nor re-arms, and 0.05 re-arms.
			float dustDistance = giant ? 0.05f : 0.03f;
			float dustDistanceMin = giant ? 0.06f : 0.05f;
			if(distanceLeft < dustDistance && resetLeft) {
				//sound
				AudioSource aud = leftFoot.audio;
				if(aud && !aud.isPlaying) {
					aud.Play();
				}
				resetLeft = false;
			}
			else if(distanceLeft >= dustDistanceMin) {
				resetLeft = true;
			}
			
			//set the dust
			//make sure the kick dust isn't too high up
			if(dustKickL && distanceLeft < dustDistanceMin && Mathf.Abs(GetVelocity()) > 0.5) {
				dustKickL.transform.position = leftFoot.transform.position;
				dustKickL.particleEmitter.emit = true;
			}
			else if(dustKickL) {
				dustKickL.particleEmitter.emit = false;
			}

			if(distanceRight < dustDistance && resetRight) {
				//sound
				AudioSource aud = rightFoot.audio;
				if(aud && !aud.isPlaying) {
					aud.Play();
				}
				resetRight = false;
			}
			else if(distanceRight >= dustDistanceMin) {
				resetRight = true;
			}
			//set the dust
			if(dustKickR && distanceRight < dustDistanceMin && Mathf.Abs(GetVelocity()) > 0.5) {
				dustKickR.transform.position = rightFoot.transform.position;
				dustKickR.particleEmitter.emit = true;
			}
			else if(dustKickR) {
				dustKickR.particleEmitter.emit = false;
			}
		}

		if(TimeSlowManager.GetTimeSlowManager().IsPaused())
			return;
	}
	
	void FixedUpdate() {
		if(GetPath()) {
			GetComponent<DropToGround>().enabled = false;
		}
		if(still) {
			return;
		}

		if(!mainPlayer)
			mainPlayer = GameObject.FindGameObjectWithTag("Player");
		if(!player && !addedSelf && mainPlayer && mainPlayer.GetComponent<MovementScript>()) {
			addedSelf = true;
			mainPlayer.GetComponent<MovementScript>().AddEnemy(this);
		}
		
		veloLocked = false;

		// Holding velocity at zero before the start keeps acceleration from building up a speed
		// that would apply on the first moving step.
		if(mainPlayer && !mainPlayer.GetComponent<PlayerScript>().Started()) {
			_velocity = 0;
			return;
		}

		if(TimeSlowManager.GetTimeSlowManager().IsPaused() || still) {
			return;
		}
		//enemies move slower or stop if player is going at them
		if(player && _velocity > 0) {
			//get first enemy that is going opposite to the player
			float closestDist = float.PositiveInfinity;
			MovementScript closestEnem = null;
			// Keeps the nearest enemy whose facing test is not positive, ignoring one at zero
			// distance. Destroyed entries are removed in place, and i-- stops the next entry from
			// being skipped.
			for(int i = 0; i < enemies.Count; i++) {
				MovementScript enem = enemies[i];
				if(enem) {
					if(Vector3.Dot(enem.transform.InverseTransformDirection(Vector3.forward), transform.InverseTransformDirection(Vector3.forward)) > 0) {
						continue;
					}

					float dist = (enem.transform.position - transform.position).magnitude;
					if(dist == 0 || dist > closestDist) {
						continue;
					}
						
					closestDist = dist;
					closestEnem = enem;
				}
				else {
					enemies.RemoveAt(i);
					i--;
				}
			}

			if(closestEnem) {
				HealthScript closestEnemyHealth = closestEnem.gameObject.GetComponent<HealthScript>();
				float dir = Vector3.Dot(closestEnem.transform.position - transform.position, GetDirection()) < 0 ? -1 : 1;
				// Signed distance of the enemy along this character's direction; a negative value
				// means the player has passed it.
				float closestDistComponent = dir * Vector3.Project((closestEnem.transform.position - transform.position), GetDirection()).magnitude;
				if(closestDistComponent < 0 && closestEnemyHealth) {
					closestEnem.GetComponent<HealthScript>().Hit(float.PositiveInfinity, 0, -1);
				}
				
				//within slowDownDist, stop directly forward
				if(closestDistComponent > 0 && closestDist < closestEnem.slowDownDist) {
					//can't slow down a dead guy
					if(closestEnemyHealth) {
						// The multiplier falls with distance and snaps to zero below 0.2. At 2.4
						// it is (0.8-0.2)^2 = 0.36; at 1.5 it is 0.09, so the player stops. The
						// snap happens near 1.94.
						float speedMultiply = Mathf.Pow((closestDist / 3.0f - 0.2f), 2.0f);
						if(speedMultiply < 0.2) {
							speedMultiply = 0;
						}
						//account for still speedy enemies
						if(closestEnem.still) {
							SetVelocity(_velocity * speedMultiply);
						}
						else {
							//stop the enemy
							closestEnem.SetVelocity(0);
							//stop me
							SetVelocity(_velocity * speedMultiply);
						}
					}
					else {
						//barrels and whatnot that aren't destructible
						if(closestEnem.still) {
							// The Max clamps the base at zero, and a result under 0.2 becomes a
							// small backwards velocity. With acceleration 10 and a 0.02 step this
							// is -0.2, which the step's own acceleration brings back to zero after
							// the move.
							float vel = _velocity * Mathf.Pow(Mathf.Max(closestDist / 3.0f - 0.2f, 0), 2.0f);
							
							if(vel < 0.2) {
								vel = -acceleration * Time.deltaTime;
							}
							SetVelocity(vel);
						}
					}//end else damage
				}//end within slow down dist
			}//end closestEnem
		}//end player velocity > 0
		
		if(runUpToSpot && mainPlayer && mainPlayer.GetComponent<MovementScript>()) {
			// The target is one unit behind the player along its direction, since GetDirection
			// returns a unit vector.
			startPosition = mainPlayer.transform.position - mainPlayer.GetComponent<MovementScript>().GetDirection();
		}

		if(returnToStart) {
			//normal forward movements
			_velocity = Mathf.Min(maxVelocity, _velocity);
			//then, check if backwards
			float startAhead = Vector3.Dot(startPosition - transform.position, GetDirection());
			// Speed is scaled down near the start only when the start lies ahead: with maxVelocity
			// 5 and 2 units left, velocity is multiplied by 0.4.
			if(startAhead > 0) {
				float distToStart = (transform.position - startPosition).magnitude;
				if(slowDownDist > 0 && _velocity >= 0 && distToStart < maxVelocity) {
					_velocity *= (distToStart / maxVelocity);
				}
			}
		}
		else {
			_velocity = Mathf.Min(maxVelocity, _velocity);
		}

		if(Time.time < resetVelocityUntil) {
			SetVelocityMin(minVelo);
		}

		// After ResetPosition, this step's move is skipped so MoveBy does not override the
		// teleport; the flag lasts only one step.
		if(!resetPosition) {
			MoveBy (_velocity * Time.deltaTime);
		}
		resetPosition = false;
	
		_velocity += acceleration * Time.deltaTime;
		
		lastposition = transform.position;

	}

	private bool veloLocked = false;
	private Vector3 lastposition;

	/// <summary>
	/// On a path this snaps to the node's curve position; otherwise it needs a rigidbody to move to
	/// the node.
	/// </summary>
	public void ResetPosition(PathNode node) {
		resetPosition = true;
		if(GetPath()) {
			SetPosition(node.GetNodeCurvePosition());
		}
		else {
			rigidbody.MovePosition(node.transform.position);
		}
	}

	public void ResetPosition(Vector3 pos) {
		resetPosition = true;
		rigidbody.MovePosition(pos);
	}
	
	public float GetVelocity() {
		return _velocity;
	}
	/// <summary>
	/// While moving backwards, only a more negative value is accepted: at -2, SetVelocity(0) is
	/// ignored and SetVelocity(-3) applies.
	/// </summary>
	public void SetVelocity(float velocity) { 
		if(veloLocked)
			return;
		if(_velocity < 0 && _velocity < velocity) {
			return;
		}
		_velocity = velocity;
	}
	public void SetMinVelocityForTime(float velo, float t) {
		minVelo = velo;
		resetVelocityUntil = Time.time + t; 
	}
	/// <summary>
	/// Raises velocity to at least the given value but never lowers forward speed: at 4, a minimum
	/// of 3 changes nothing, while at 2 or -1 it becomes 3.
	/// </summary>
	public void SetVelocityMin(float velocity) {
		if(veloLocked)
			return;
		
		if(_velocity > 0 && _velocity > velocity) {
			return;
		}
		
		_velocity = velocity;
	}
}
