using UnityEngine;
using System.Collections.Generic;

/*
 * A basic object that can move along a path.
 * Rotate on path defines whether the object should keep its forward axis pointing in the current direction the path moves.
 * Against path will move the object in the direction opposite of the path's node direction.
 * Following is a list of PathMover objects that want to move by the object's position whenever it moves.
 * */

public class PathMover : MonoBehaviour {
	public bool rotateOnPath = false;
	public bool againstPath = false;
	public float rotationOffset = 0; //rotation in degrees
	private LevelPath path;
	/// <summary>
	/// NegativeInfinity marks a position that SetPath or SetPosition has not set yet.
	/// </summary>
	private float currentPos = float.NegativeInfinity;
	public List<PathMover> following;
	private Vector3 offsetRotation;
	
	//Return the path object
	public LevelPath GetPath() {
		return path;
	}
	
	//Sets the path to move over now
public void SetPath(LevelPath p, float position) {
	currentPos = position;
	path = p;

}
	
	//Gets the current position on the path (from 0 to number of curve segments)
	public float GetPosition() {
		return currentPos;
	}

	//Sets the object position to an exact spot on the path (e.g. set to node curve positions to start at nodes)
	public void SetPosition(float pos) {
		// MoveBy(0) snaps the object onto the new spot right away without advancing it.
		currentPos = pos;
		MoveBy(0);
	}
	
	//Moves the object forwards or backwards along path depending on sign
	public void MoveBy(float distance) {
		if (path) {
			if (againstPath) {
				distance = -distance;
			}
			
			//update path position
			currentPos = path.GetPosition(currentPos, distance);
			// A rigidbody is moved with MovePosition so the physics step sees the motion; other
			// objects are placed directly.
			if(rigidbody) {
				rigidbody.MovePosition(path.ComputePoint(currentPos));
				if(rotateOnPath) {
					rigidbody.MoveRotation(Quaternion.LookRotation(GetDirection()));
				}
			}
			else {
				transform.position = path.ComputePoint(currentPos);
				if(rotateOnPath) {
					transform.rotation = Quaternion.LookRotation(GetDirection());
				}
			}
		}
		else {
			//Move along direction vector if no path provided
			float maxy = float.NegativeInfinity;
			// With no path, the drop cast sets the height; NegativeInfinity means no ground height
			// was found and y is kept.
			if(GetComponent<DropToGround>()) {
				maxy = GetComponent<DropToGround>().DropCast();
			}

			if(rigidbody) {
				Vector3 loc = rigidbody.position + GetDirection() * distance;
				if(maxy != float.NegativeInfinity)
					loc.y = maxy;
				rigidbody.MovePosition(loc);
			}
			else {
				Vector3 loc = transform.position + GetDirection() * distance;
				if(maxy != float.NegativeInfinity)
					loc.y = maxy;
				transform.position = loc;
			}
		}
		
		// Followers get the distance before any against-path flip, since the flip below only
		// changes the local copy after this point is reached.
		foreach(PathMover m in following) {
			if(m)
				m.MoveBy(distance);
		}
	}
	

	//Gets the direction of the facing of the object
	public Vector3 GetDirection() {
		if (path) {
			//comp point + 0.1 - comp point
			Vector3 direction = (path.ComputePoint(currentPos + 0.1f) - path.ComputePoint(currentPos));
			direction.y = 0;
			// A zero-length sample, such as at a path end, falls back to right to keep
			// LookRotation valid.
			if(direction.sqrMagnitude == 0)
				direction = Vector3.right;
			return Quaternion.AngleAxis(rotationOffset, Vector3.up) * direction.normalized;
		}
		else 
			return transform.TransformDirection(Vector3.forward);
	}
}
