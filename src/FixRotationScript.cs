/*
 * Pins the world rotation and local position recorded at Start by restoring both every physics
 * step.
 */
using UnityEngine;

public class FixRotationScript : MonoBehaviour
{
	Quaternion rotation;
	Vector3 position;
	void Start()
	{
		rotation = transform.rotation;
		position = transform.localPosition;
	}
	
	void FixedUpdate()
	{
		transform.rotation = rotation;
		transform.localPosition = position;
	}
}
