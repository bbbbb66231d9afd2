/*
 * Moves the object down each frame; a negative speed scrolls it up instead, and its world y is
 * held at max.
 */
using UnityEngine;

public class CreditsScrollScript : MonoBehaviour {

	public float speed;
	public float max;
	
	// Update is called once per frame
	void Update () {
		
		transform.Translate(Vector3.down * speed * Time.deltaTime);
		
		if (transform.position.y > max) {
			transform.position = new Vector3(transform.position.x, max, transform.position.z);
		}
	}
}
