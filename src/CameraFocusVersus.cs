/*
 * Each frame, centres the camera on the mean x of all Obstacle- and Player-tagged objects. It also
 * sets local z from their x spread, so a wider spread gives a smaller z.
 */
using UnityEngine;

public class CameraFocusVersus : MonoBehaviour {

	public GameObject[] players;

	// Update is called once per frame
	void Update () {
		
		
		float xsum = 0;
		float numObsts = 0;
		float xmax = float.NegativeInfinity;
		float xmin = float.PositiveInfinity;
		
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Obstacle")) {
			
			if (o) {
				float px = o.transform.position.x;
				numObsts++;
				xsum += px;
				
				if (px<xmin) {
					xmin = px;
				}
				if (px>xmax) {
					xmax = px;
				}
			}
			
		}
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Player")) {
			
			if (o) {
				float px = o.transform.position.x;
				numObsts++;
				xsum += px;
				
				if (px<xmin) {
					xmin = px;
				}
				if (px>xmax) {
					xmax = px;
				}
			}
			
		}

		// With no tagged objects the camera stays put instead of dividing by zero.
		if (numObsts == 0) {
			return;
		}
		transform.position = new Vector3(xsum/numObsts, transform.position.y, transform.position.z);
		
		// Example: a spread of 4 gives z = 4 * -5 + 30 = 10.
		float z = ((xmax-xmin) * (-5)) + 30;
		
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}
}
