/*
 * Applies the saved music volume to this audio source and the saved overall volume globally; both
 * default to 1.
 */
using UnityEngine;

public class MusicTaggedItem : MonoBehaviour {
	
	private void Start () {
		audio.volume = PlayerPrefs.GetFloat ("musicVolume", 1);
		AudioListener.volume = PlayerPrefs.GetFloat ("overallVolume", 1);
	}
}
