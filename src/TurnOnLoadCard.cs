using UnityEngine;

public class TurnOnLoadCard : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Forces the card visible at start whatever its saved renderer state.
        renderer.enabled = true;
	}
}
