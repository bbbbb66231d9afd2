/*
 * Leapfrogs two terrain pieces: when the player passes the centre of the piece ahead, the other
 * piece moves forward by twice their spacing. With terrains at x 0 and 100, passing center2 moves
 * terrain1 to 200.
 */
using UnityEngine;

public class CyclingTerrain : MonoBehaviour {
	
	public GameObject terrain1;
	public GameObject terrain2;
	
	public GameObject center1;
	public GameObject center2;
	
	public GameObject player;
	
	float diff;
	
	bool one = true;

	// Use this for initialization
	void Start () {
		diff = terrain2.transform.position.x - terrain1.transform.position.x;
	}
	
	void FixedUpdate () {
		// Finds the player again whenever the reference is lost.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");	
		}
		
		if (one) {
			if (player.transform.position.x > center2.transform.position.x) {
				one = false;
				terrain1.transform.localPosition = terrain1.transform.localPosition + 2 * diff * Vector3.right;
			}
		} else {
			if (player.transform.position.x > center1.transform.position.x) {
				one = true;
				terrain2.transform.localPosition = terrain2.transform.localPosition + 2 * diff * Vector3.right;
			}
		}
	}
}
