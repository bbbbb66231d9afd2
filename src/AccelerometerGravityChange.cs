/*
 * Drives the body with its own force instead of gravity. Update stores the device tilt with its
 * axes swapped, and FixedUpdate mixes that tilt with the Horizontal and Vertical inputs before
 * pushing the body, always with a downward y.
 */
using UnityEngine;

public class AccelerometerGravityChange : MonoBehaviour {
private Vector3 acc;
public float rangeX;
public float scale;

	void Update(){
	   acc = Vector3.zero;
	   acc.x = -Input.acceleration.y;
       acc.y = Input.acceleration.x;
    }

	void FixedUpdate () 
	{
		rigidbody.useGravity = false;
		
		// Caps the tilt at length 1.
		if (acc.sqrMagnitude>1)
			acc.Normalize();
		
		Vector3 tilt = acc * Time.deltaTime * scale;
		
		float x = Input.GetAxis("Horizontal")*(scale/2) + tilt.x;
		float y = Input.GetAxis("Vertical")*(scale/2) + tilt.y;
		
		// This multiplies x by rangeX/2, so a rangeX of 4 doubles x.
		x *= rangeX - rangeX/2;
		
		Vector3 dir = new Vector3(x, y, 0);
		
		if (tilt.magnitude>0) {
			dir += transform.localPosition;
			dir.x = Mathf.Clamp(dir.x, -rangeX/2, rangeX/2);
		}
		
		dir.y = -10;
		
		rigidbody.AddForce(dir.normalized*50000*Time.deltaTime);
	}
}
