/*
 * Plays the flare animation whenever an object on the "Weapon" layer enters this trigger;
 * collisions with the ignore collider are turned off in Start.
 */
using UnityEngine;

public class SableKingAnathemaFlareScript : MonoBehaviour {
    public Collider ignore;
    public Animation flare;
	// Use this for initialization
	void Start () {
        Physics.IgnoreCollision(collider, ignore);
	}
	
	void OnTriggerEnter (Collider other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Weapon")) {
            flare.Play();
        }
	}
}
