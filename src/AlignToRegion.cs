/*
 * Pins the object's world x to a point near the left edge, the centre or the right edge of the
 * screen, shifted by an offset. Start, Update and editor gizmo drawing all call UpdatePosition,
 * and y and z are left as they are.
 */
using UnityEngine;

//handles any positioning that needs to occur when a camera zooms

public class AlignToRegion : MonoBehaviour {

	
	public Camera renderCamera;
	public AlignPlacementValue.AlignmentHorizontal horizontalAlignment;
	public float horizontalOffset;

	public bool usePixelDistance;
	public bool updateInEditor = true;
	
	private Vector3 lastPos;
	private int lastWidth = 0, lastHeight = 0;
	
	void Start() {
		UpdatePosition();
	}
	
	void UpdatePosition() {
		// The cached size starts at 0 by 0, so the first call recomputes; later calls return early
		// until the resolution changes.
		if (lastWidth == Screen.width && lastHeight == Screen.height) {
			return;
		} 
		else {
			lastWidth = Screen.width;
			lastHeight = Screen.height;
		}
		
		float newx = 0;

		float offset = horizontalOffset;
		// Without pixel mode the offset is a fraction of the width: 0.1 on a 1000-pixel screen
		// gives 100 pixels.
		if (!usePixelDistance) {
			offset *= Screen.width;
		}
		if (horizontalAlignment==AlignPlacementValue.AlignmentHorizontal.LEFT) {
			newx = 0 + offset;
		}
		else if (horizontalAlignment==AlignPlacementValue.AlignmentHorizontal.RIGHT) {
			newx = Screen.width - offset;
		}
		else if (horizontalAlignment==AlignPlacementValue.AlignmentHorizontal.MIDDLE) {
			newx = offset + Screen.width/2;
		}
		

		Vector3 currPos = transform.position;
		// Only x is taken from the converted point; screen y and depth are passed as 0.
		currPos.x = renderCamera.ScreenToWorldPoint(new Vector3(newx, 0,0)).x;
		transform.position = currPos;
	}
	
	// Update is called once per frame
	void Update () {
		UpdatePosition();
	}

	void OnDrawGizmos() {
		if (updateInEditor) {
			UpdatePosition();
		}
	}
}
