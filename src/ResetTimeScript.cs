/*
 * On Awake, keeps the screen from sleeping and restores normal speed with a 0.015-second physics
 * step.
 */
using UnityEngine;

public class ResetTimeScript : MonoBehaviour {
	
    void Awake () {
        Screen.sleepTimeout = -1;
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.015f;
    }
}
