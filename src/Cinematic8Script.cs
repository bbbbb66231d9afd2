/*
 * Times a cinematic from Start. After whaleSoundTime seconds it plays the whale clip, and after
 * switchAfter seconds it deactivates the start object tree and activates the end one. The two
 * flags make each event happen once.
 */
using UnityEngine;

public class Cinematic8Script : MonoBehaviour {
  public GameObject start;
  public GameObject end;
  public float switchAfter;
  public float whaleSoundTime;

  bool didSwitch = false;
  bool didPlayWhale = false;
  float startedAt;
  public AudioClip whaleSound;

  // Use this for initialization
  void Start () {
    startedAt = Time.time;
    start.SetActiveRecursively(true);
    end.SetActiveRecursively(false);
  }
  
  // Update is called once per frame
  void Update () {
    if (!didPlayWhale && Time.time > whaleSoundTime + startedAt) {
      didPlayWhale = true;
      audio.PlayOneShot(whaleSound);
    }
    if (Time.time > (switchAfter) + startedAt && !didSwitch) {
      didSwitch = true;
      start.SetActiveRecursively(false);
      end.SetActiveRecursively(true);
    }
  }
}
