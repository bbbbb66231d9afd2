/*
 * Plays a list of named animation clips and activates a list of objects, each at its own delay
 * counted from Start. The two queues advance independently, by at most one entry per frame each.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {
  public string[] toPlay;
  public float [] atTime;

  public GameObject[] toEnable;
  public float[] enableAtTime;

  float startTime;
  int currentEnable = 0;
  int current = 0;
  // Use this for initialization
  void Start () {
    startTime = Time.time;
  }
  
  // Update is called once per frame
  void Update () {
    // atTime is read by the same index as toPlay. An entry is only checked once the entry before
    // it has played, so a smaller later time still waits its turn.
    if (current < toPlay.Length && Time.time - startTime > atTime[current]) {
      animation.Stop();
      animation.Play(toPlay[current]);
      current++;
    }
    if (currentEnable < toEnable.Length && Time.time - startTime > enableAtTime[currentEnable]) {
      toEnable[currentEnable].SetActiveRecursively(true);
      currentEnable++;
    }
  }
}
