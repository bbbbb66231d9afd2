/*
 * While the player's x offset from this object lies inside range, spawns a ball every eruptPeriod
 * seconds, pushes it along shootAt with jitter and random spin, plays the shot sound at a random
 * pitch, and destroys the ball after eight seconds.
 */
using UnityEngine;

public class PyroBurst : MonoBehaviour {
	public GameObject ball;
	public Vector2 range;
	public Vector3 shootAt;
	public float strength, eruptPeriod;
	private GameObject player;
	/// <summary>
	/// Negative infinity makes the first in-range frame fire at once.
	/// </summary>
	private float lastErupt = Mathf.NegativeInfinity;
	
	//Sounds
	public AudioClip shotFired;
	public float shotFiredPitchLow, shotFiredPitchHigh;
	
	void Start() {
		player = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		float dist = player.transform.position.x - transform.position.x;
		if (dist < range.x || dist > range.y)
			return;
		if (Time.time - lastErupt > eruptPeriod) {
			lastErupt = Time.time;
			GameObject theBall = (GameObject)Instantiate (ball, transform.position, Quaternion.identity);
			theBall.transform.parent = null; //unparent
			Vector3 direction = shootAt.normalized;
			// Only X is jittered.
			direction.x = direction.x + Random.Range (-.22f, .22f); //accuracy
			float str = strength;
			if (Random.value < .4f) //Rarely burst higher
				str = Random.Range (.8f, 1.2f)*strength;
			theBall.GetComponentInChildren<Rigidbody>().AddForce (direction*str);
			theBall.GetComponentInChildren<Rigidbody>().AddTorque (Random.insideUnitSphere*50000);
			if (audio && shotFired) {
				audio.pitch = Random.Range (shotFiredPitchLow, shotFiredPitchHigh);
				audio.clip = shotFired;
				audio.Play ();
			}
			Destroy(theBall, 8);
		}
	}
}
