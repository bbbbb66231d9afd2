/*
 * Plays text blocks one at a time after startDelay, with only the current block active. Each
 * phrase in the block fades in after the one before, taking time proportional to its letter count
 * within min and max. The whole block then fades out over timeBetweenBlocks before the next block
 * starts. With pauseOnLast, the last block skips its fade-out and stays shown.
 */
using UnityEngine;

public class VerticalCinematicTextScript : MonoBehaviour {
	public VerticalCinematicTextSubComponent[] blocks;
	public float timePerLetter;

	public float timeBetweenBlocks;
	public float maxTimePerPhrase, minTimePerPhrase;
	public float startDelay;

	public bool pauseOnLast;
	private int currentBlock = 0;
	private int currentSubBlock = 0;
	private float startedAt = 0;
	private float startedFadeAt = -1;

	private bool fadingPhrases = true;

	void Start() {
		startedAt = Time.time;
	}

	void Update() {
		if (Time.time < startedAt + startDelay) {
			return;
		}
		if (startedFadeAt < 0) {
			startedFadeAt = Time.time;
		}
		if (currentBlock >= blocks.Length) {
			return;
		}
		float timeDiff = Time.time - startedFadeAt;

		for (int i = 0; i < blocks.Length; i++) {
			blocks[i].gameObject.SetActiveRecursively(i == currentBlock);
		}

		float targetDiff = 0;
		if (fadingPhrases) {
			SpriteText s = blocks[currentBlock].blockText[currentSubBlock];
			// E.g. timePerLetter 0.1 and a 20-letter phrase give 2s, which is then clamped to
			// minTimePerPhrase..maxTimePerPhrase.
			targetDiff = Mathf.Clamp(timePerLetter * s.Text.Length, minTimePerPhrase, maxTimePerPhrase);
			Color c = s.Color;
			c.a = Mathf.Clamp(timeDiff/targetDiff,0,1);
			s.Color = c;
		} else if(!pauseOnLast || currentBlock < blocks.Length-1 || currentSubBlock < blocks[currentBlock].blockText.Length) {
			targetDiff = timeBetweenBlocks;
			foreach (SpriteText s in blocks[currentBlock].blockText) {
				Color c = s.color;
				c.a = Mathf.Clamp(1-timeDiff/targetDiff,0,1);
				s.Color = c;
			}
		}

		if (timeDiff >= targetDiff) {
			currentSubBlock++;
			startedFadeAt = Time.time;
			// After the fade-in, currentSubBlock is left equal to the phrase count, which the
			// pauseOnLast test above reads. After the fade-out it resets and the next block
			// starts.
			if (currentSubBlock >= blocks[currentBlock].blockText.Length) {
				if (fadingPhrases) {

				} else {
					currentSubBlock = 0;
					currentBlock++;
				}
				fadingPhrases = !fadingPhrases;
			}
		}
	}
}
