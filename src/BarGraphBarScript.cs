using UnityEngine;

/// <summary>
/// Grows a bar's y scale linearly toward a target height.
/// </summary>
public class BarGraphBarScript : MonoBehaviour {

	private float currentHeight;
	private float newHeight;
	
	private float fullAt;
	private float timeTo;
	
	public void SetHeight(float height, float duration) {
		newHeight = height;
		fullAt = Time.time + duration;
		timeTo = duration;
	}

	// Update is called once per frame
	void Update () {
		float targetHeight = 0;
		if (Time.time>=fullAt) {
			targetHeight = newHeight;
		}
		else {
			// Example: a duration of 5 with 2 s gone gives 0.4 of the target height.
			targetHeight = (1- (fullAt-Time.time)/timeTo) * newHeight;
		}
		
		Vector3 scale = transform.localScale;
		scale.y = targetHeight;
		transform.localScale = scale;
		
	}
}
