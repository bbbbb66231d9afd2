/*
 * Keeps the camera from passing this object's x position. LateUpdate runs after the frame's Update
 * calls and clamps the camera's x. Over the last startEasingAt units it eases the camera toward
 * the limit rather than stopping it abruptly.
 */
using UnityEngine;

public class MaxCameraPosScript : MonoBehaviour {
	
	public MovementScript player;
	public Camera toStop;
	public float startEasingAt, easingPow;
	private Vector3 cameraOffset;
	
	private void Start () {
		cameraOffset = toStop.transform.position - player.transform.position;
	}
	
	private void LateUpdate () {
		Vector3 cameraPos = toStop.transform.position;
		// Distance between this limit and where the camera would sit, using the player-to-camera
		// offset recorded at Start.
		float dist = transform.position.x - (player.transform.position.x + cameraOffset.x);
		if (dist < startEasingAt) {
			if (dist <= 0) {
				cameraPos.x = transform.position.x;
			} else {
				// Example: startEasingAt 10, easingPow 2 and dist 5 give 0.25 * 10 = 2.5, so the
				// camera sits 2.5 short of the limit.
				float diff = Mathf.Pow (dist / startEasingAt, easingPow) * startEasingAt;
				cameraPos.x = transform.position.x - diff;
			}
			
			toStop.transform.position = cameraPos;
		}
	}
}
