/*
 * On Start, shows and plays every Animation under the scene's SableKingDeathTransitionScript.
 * Then, every frame, it holds the player still and pans the main camera from rest toward a fixed
 * offset.
 */
using UnityEngine;

public class SableKingSmallRagdollScript : MonoBehaviour {
    private float startTime = 0;
    private MovementScript player;
	// Use this for initialization
	void Start () {
        SableKingDeathTransitionScript sk = FindObjectOfType(typeof(SableKingDeathTransitionScript)) as SableKingDeathTransitionScript;
        foreach (Animation a in sk.GetComponentsInChildren<Animation>()) {
            if (a.renderer) {
                a.renderer.enabled = true;
            }
            a.Play();
            
        }
        startTime = Time.realtimeSinceStartup;
        player =GameObject.FindGameObjectWithTag("Player").GetComponent<MovementScript>();
	}
	
	// Update is called once per frame
	void Update () {
        player.SetVelocity(0);
        // Uses unscaled real time, so slowed time does not stretch the pan; Lerp clamps its
        // factor, so the camera stops at the offset after 10 seconds.
        Camera.mainCamera.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-12.7462f, -3.387989f, 25.1f),(Time.realtimeSinceStartup - startTime)/10);
	}
}
