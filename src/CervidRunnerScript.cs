using UnityEngine;

/// <summary>
/// Replays its own animation and the parent animation together when the parent's ends.
/// </summary>
public class CervidRunnerScript : MonoBehaviour {

	public Transform toMove;

	public float animSpeed;
	public float moveSpeed;
	
	// Use this for initialization
	void Start () {
	    foreach(AnimationState state in animation) {
			state.normalizedSpeed = animSpeed;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!transform.parent.animation.isPlaying) {
			animation.Play();
			// Moves toMove to this object before restarting the parent.
			toMove.position = transform.position;
			transform.parent.animation.Play();
		}
	}
}
