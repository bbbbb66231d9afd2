/*
 * Holding the mouse on the right half of the screen pans right at 5 units per second; holding it
 * on the left half pans left.
 */
using UnityEngine;

public class CameraLandscapePan : MonoBehaviour {

	private int moveDirection;

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0)) {
			moveDirection = Input.mousePosition.x>Screen.width/2?1:-1;
		} else {
			moveDirection = 0;
		}
		
		transform.Translate(moveDirection*Time.deltaTime*Vector3.right*5);
	}
}
