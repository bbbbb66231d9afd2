/*
 * Forwards a call to Done, so the next skip press also continues past the cinematic.
 */
using UnityEngine;

public class SkipStartCinematicHelper : MonoBehaviour {
	
	public SkipStartCinematicScript skip;
	
	public void CanSkipCinematic() {
		skip.Done();
	}
}
