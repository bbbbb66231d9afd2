/*
 * Plays a random landing clip when a fast rigidbody slows down. Two squared-speed thresholds make
 * fast motion arm the sound and a later slowdown fire it once.
 */
using UnityEngine;

public class RagdollHitGroundSound : MonoBehaviour {

    public float upperSpeedSqThresh;
    public float lowerSpeedSqThresh;

    public AudioClip[] hitGround;
    public AudioSource toPlay;

    private bool flying;
    private float lastSpeed = -1.0f;

    float lastPlay = -Mathf.Infinity;

	void FixedUpdate () {
        float sq = rigidbody.velocity.sqrMagnitude;
        if (sq > upperSpeedSqThresh) {
            flying = true;
        } else if (sq < lowerSpeedSqThresh) {
            if (flying) {
                flying = false;

                // Allows at most one landing sound per second; a slowdown inside that window
                // disarms without playing.
                if (Time.time - lastPlay > 1.0f) {
                    AudioClip clip = hitGround[Random.Range(0, hitGround.Length)];
                    toPlay.PlayOneShot(clip);
                    lastPlay = Time.time;
                }
            }
        }

        lastSpeed = sq;
	}
}
