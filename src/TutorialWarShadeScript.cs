using UnityEngine;

/// <summary>
/// Sparring opponent that only lets the strike being taught land and parries every other attack.
/// </summary>
public class TutorialWarShadeScript : MonoBehaviour {
	public float swipeDistance;
	public int currentState;
	private GameObject player;
	private float invincible;


	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		// Large pool so practice hits never kill it before the final lesson sets 40.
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
				if (playerAnim > 1 && playerAnim != 4) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					// Hit reaction restarts at most every 0.25s so continuous parries do not
					// restart it each physics step.
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(2);
					}
				}
				break;
			case TutorialScript.SPIN:
				if (playerAnim > 1 && playerAnim != 7) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(2);
					}
				}
				break;
			case TutorialScript.BLOCK:
				if (playerAnim > 1 && playerAnim != 2 && playerAnim != 5) {
					GetComponentInChildren<SwordFollowerScript>().ParrySwipe((player.GetComponentInChildren<SwordFollowerScript>().GetSwipeID()));
					if (Time.time > invincible) {
						invincible = Time.time + 0.25f;
						ourBody.StartNewAnimation(2);
					}
				} else if ((player.transform.position - transform.position).magnitude < 6f && ourBody.GetAnimation() != 3) {
					ourBody.StartNewAnimation(3);
				}
				break;
			default:
				// Past the scripted lessons the opponent switches to automated swiping and this
				// script stops.
				GetComponent<AutomatedSwipeScript>().enabled = true;
				enabled = false;
				break;
			}
		}
	}
}
