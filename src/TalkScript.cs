/*
 * Spawns toSay lines under this object at textTimes offsets plus startOffset after Start, at most
 * one per frame, and destroys each after 10 seconds.
 */
using UnityEngine;

public class TalkScript : MonoBehaviour {

	public GameObject animatedText;
	
	public float[] textTimes;
	public string[] toSay;
	
	public float startOffset;
	
	private int current = 0;
	private float startTime;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		// toSay needs an entry for every textTimes index.
		if (current < textTimes.Length && Time.time >= startTime + textTimes[current] + startOffset) {
			GameObject txt = (GameObject) Instantiate(animatedText);
			txt.transform.parent = transform;
			txt.GetComponent<TextMesh>().text = toSay[current];
			txt.animation.Stop();
			txt.animation.Play();
			Destroy(txt, 10);
			current ++;
		}
	}
}
