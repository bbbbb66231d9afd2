/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class SkipAnimationScript : MonoBehaviour {
    	void Start () {
		
	}
	
	void Update () {
	
	}
}
