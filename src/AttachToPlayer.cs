/*
 * Keeps this object at a fixed x distance from the Player-tagged object. That distance is taken in
 * Awake or in Start, depending on followAwake, and applied again every frame.
 */
using UnityEngine;

public class AttachToPlayer : MonoBehaviour {

	private float diffx;
	public bool followAwake = false;

	private GameObject player;

	void Awake () {
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		if (followAwake) {
			diffx = transform.position.x - player.transform.position.x;
		}
	}

	void Start() {
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		if (!followAwake) {
			diffx = transform.position.x - player.transform.position.x;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Looks the player up again if the reference has been lost.
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		transform.position = new Vector3(player.transform.position.x + diffx, transform.position.y, transform.position.z);
	}
}
