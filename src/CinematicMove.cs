using UnityEngine;

/// <summary>
/// Slides the object along its local x axis at speed units per scaled second.
/// </summary>
public class CinematicMove : MonoBehaviour {

	public float speed;
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.right * Time.deltaTime * speed);
	}
}
