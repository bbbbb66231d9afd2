/*
 * Detaches the object from its parent at Start, then every frame copies the former parent's world
 * position and rotation, so it follows without being a child.
 */
using UnityEngine;

public class ParticleSystemFix : MonoBehaviour {

	private Transform formerParent;
	private Vector3 localPos;
	private Quaternion localRot;
	
	void Start () {
		formerParent = transform.parent;
		localPos = transform.localPosition;
		localRot = transform.localRotation;
		transform.parent = null;
	}
	
	void Update () {
		transform.position = Vector3.zero;
		transform.position = Vector3.zero;
		transform.position = formerParent.transform.position;
		transform.rotation = formerParent.transform.rotation;
	}
}
