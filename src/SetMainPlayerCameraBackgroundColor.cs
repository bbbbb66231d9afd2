/*
 * Applies bgColor to the main camera on the first frame and again whenever the main camera
 * changes.
 */
using UnityEngine;

public class SetMainPlayerCameraBackgroundColor : MonoBehaviour {
    private Camera lastCam;
    public Color bgColor;
	
	// Update is called once per frame
	void Update () {
        if (lastCam != Camera.mainCamera) {
            lastCam = Camera.mainCamera;
            Camera.mainCamera.backgroundColor = bgColor;
        }
	}
}
