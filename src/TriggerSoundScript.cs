/*
 * Plays toPlay once when the Player-tagged object passes this object's x, at once or after delay
 * seconds; playAt stays Infinity until then.
 */
using UnityEngine;

public class TriggerSoundScript : MonoBehaviour {
    public AudioClip toPlay;
    bool didPlay;
    public GameObject player;
    public float delay;
    float playAt = Mathf.Infinity;

	
	void Update () {
        if (didPlay)
            return;

        if (Time.time > playAt) {
            PlaySound();
        }
        else if (playAt == Mathf.Infinity) {
            if (!player) {
                player = GameObject.FindGameObjectWithTag("Player");
            }
            else {
                if (player.transform.position.x > transform.position.x) {
                    if(delay <= 0.0f)
                        PlaySound();
                    else 
                        playAt = Time.time + delay;
                }
            }
        }
	}

    void PlaySound()
    {
        if (audio) {
            audio.clip = toPlay;
            audio.Play();
        }
        // Set even without an AudioSource, so the trigger does not retry.
        didPlay = true;
    }
}
