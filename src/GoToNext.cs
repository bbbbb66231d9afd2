/*
 * Loads nextScene asynchronously after atTime seconds, or on a tap when touchToSkip is set.
 */
using UnityEngine;

public class GoToNext : MonoBehaviour {
	
	public string nextScene;
	
	public float atTime;
	
	public bool touchToSkip = false;
	
	float start;
	
	void Start () {
		start = Time.time;
	}
	
	void Update () {
		if(Time.time - start > atTime) {
			Continue();
		} else if(touchToSkip) {
			if(Input.GetMouseButtonDown(0)) {
				Continue();
			}
		}
	}
	
	void Continue() {
		Application.LoadLevelAsync(nextScene);
		// Removing the component stops Update from starting the load again.
		Destroy(this);
	}
}
