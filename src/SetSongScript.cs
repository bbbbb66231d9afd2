/*
 * On its first Update, sets song as the main camera's audio clip and starts playing it.
 */
using UnityEngine;

public class SetSongScript : MonoBehaviour {
    public AudioClip song;
    private bool setSong = false;
	
	// Update is called once per frame
	void Update () {
        if (!setSong) {
            setSong = true;
            Camera.mainCamera.audio.clip = song;
            Camera.mainCamera.audio.Play();
        }
	}
}
