/*
 * Plays the animation once, on the first frame the Player-tagged object is to the right of this
 * object on x, finding the player lazily.
 */
using UnityEngine;

public class TriggerAnimationScript : MonoBehaviour {
    public Animation toTrigger;
    bool didPlay;
    public GameObject player;

	
	void Update () {
        if (didPlay)
            return;

        if(!player) {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        else {
            if(player.transform.position.x > transform.position.x) {
                toTrigger.Play();
                didPlay = true;
            }
        }
	}
}
