/*
 * Drives the tutorial enemy to suit the lesson in currentState, which TutorialScript sets every
 * frame. In the upswing, spin and parry lessons it parries and slides back from any player attack
 * except the one being taught. In the parry lesson it also swings down when the player is within 6
 * units. For POWER and later values it turns on AutomatedSwipeScript and disables itself.
 */
using UnityEngine;

public class TutorialWarShadeScript : MonoBehaviour {
	public float swipeDistance;
	public int currentState;
	private GameObject player;
	/// <summary>
	/// Time before which no new slide-back starts, keeping slide-backs at least 0.25s apart.
	/// </summary>
	private float invincible;


	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		// Starts at 50000 health; TutorialScript refills health after each hit and sets 40 for the
		// final fight.
		GetComponentInChildren<HealthScript>().health = 50000;
	}

	void FixedUpdate () {
		UpperBodyPhysics ourBody = GetComponentInChildren<UpperBodyPhysics>();
		if (ourBody) {
			int playerAnim = player.GetComponentInChildren<UpperBodyPhysics>().GetAnimation();
			switch (currentState) {
			case TutorialScript.DOWN:
				break;
			case TutorialScript.UP:
				// Any player animation above RUN other than an upswing is parried by its swipe ID.
				if (playerAnim > UpperBodyPhysics.RUN && playerAnim != UpperBodyPhysics.SWIPEUP) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(UpperBodyPhysics.SLIDEBACK);
					}
				}
				break;
			case TutorialScript.SPIN:
				if (playerAnim > UpperBodyPhysics.RUN && playerAnim != UpperBodyPhysics.SWIPEHORIZONTAL) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(UpperBodyPhysics.SLIDEBACK);
					}
				}
				break;
			case TutorialScript.BLOCK:
				// In the parry lesson every attack is parried except while the player slides back
				// or ragdolls. Otherwise the enemy starts a downswing when close, which the player
				// must parry.
				if (playerAnim > UpperBodyPhysics.RUN && playerAnim != UpperBodyPhysics.SLIDEBACK && playerAnim != UpperBodyPhysics.RAGDOLL) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(UpperBodyPhysics.SLIDEBACK);
					}
				} else if ((player.transform.position - transform.position).magnitude < 6f && ourBody.GetAnimation() != UpperBodyPhysics.SWIPEDOWN) {
					ourBody.StartNewAnimation(UpperBodyPhysics.SWIPEDOWN);
				}
				break;
			default:
				GetComponent<AutomatedSwipeScript>().enabled = true;
				enabled = false;
				break;
			}
		}
	}
}
