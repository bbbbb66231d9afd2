using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Destroys dead characters that stay inside the trigger
 * */
public class PathClearScript : MonoBehaviour {
	//map because we want fast access in OnTriggerStay()
	private Hashtable collidingObjects = new Hashtable();
	
	void OnTriggerEnter (Collider other) {
		if(!other.rigidbody || other.rigidbody.isKinematic)
			return; //don't want to add objects that don't fall
		// Remove first so that entering again does not throw on a duplicate key in Hashtable.
		collidingObjects.Remove(other);
		collidingObjects.Add (other,Time.time);
	}
	void OnTriggerStay(Collider other) {
		if(!other.rigidbody || other.rigidbody.isKinematic)
			return;
		// A body that entered while kinematic is timed from its first step here.
		if(!collidingObjects.ContainsKey(other))
			collidingObjects.Add(other, Time.time);
		// A value of -1 marks an entry to skip.
		if((float)collidingObjects[other] == -1)
			return;
		// Every 0.2 seconds inside the trigger, a dead body is destroyed and the timer restarts.
		if(Time.time - (float)collidingObjects[other] > 0.2f) {
			HealthScript hs = other.GetComponent<HealthScript>();
			if(hs && hs.IsDead()) {
				Destroy(other.gameObject);
			}
			collidingObjects[other] = Time.time;
		}
	}
	void OnTriggerExit (Collider other) {
		collidingObjects.Remove(other);
	}
}
