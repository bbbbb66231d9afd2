/*
 * Keeps the player within 15 units of this object. Checks begin once any VoidChosenScript here has
 * finished its start animation.
 */
using UnityEngine;

public class SableKingWallScript : MonoBehaviour {
    public MovementScript player;
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<MovementScript>();
	}

    void FixedUpdate () {
        if (player) {
            Vector3 dif = transform.position - player.transform.position;
            VoidChosenScript vc = GetComponent<VoidChosenScript>();
            if (!vc || vc.DoneAnimatingStart()) {
                float cutOff = 15;
                if (dif.magnitude > cutOff) {
                    player.SetMinVelocityForTime(0, 0.5f);
                    // Pulls the player back onto the 15-unit boundary: a player 18 units away
                    // moves 3 units toward this object.
                    player.ResetPosition(player.transform.position + dif.normalized * (dif.magnitude - cutOff));
                }
            }
        }
    }
}
