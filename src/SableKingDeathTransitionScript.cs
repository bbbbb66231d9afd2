/*
 * Empty component; SableKingSmallRagdollScript finds it by type and plays the animations under it.
 */
using UnityEngine;

public class SableKingDeathTransitionScript : MonoBehaviour {
    void Start () {
	
	}
	
	void Update () {
	
	}
}
