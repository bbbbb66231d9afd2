using UnityEngine;

/// <summary>
/// Plays the named clip once, delay seconds after Start.
/// </summary>
public class DelayAnimationPlay : MonoBehaviour {
	public string toPlay;
	public float delay;
	private float startedAt;
	private bool didPlay = false;
	// Use this for initialization
	void Start () {
		startedAt = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (!didPlay && Time.time > delay + startedAt) {
			didPlay = true;
			animation.Play(toPlay);
		}
	}
}
