using UnityEngine;

public class AnimationChooser : MonoBehaviour {
  public string[] toPlay;
  public float [] atTime;
  public UpperBodyPhysics body;

  float startTime;
  int current = 0;

  // Use this for initialization
  void Start () {
    startTime = Time.time;
  }
  
  // Update is called once per frame
  void Update () {
    if (current >= toPlay.Length)
      return;

    // atTime must be ascending and at least as long as toPlay; at most one cue fires per frame, so
    // cues that are due together play on successive frames.
    if (Time.time - startTime > atTime[current]) {
      // The name "Ragdoll" is special: it switches the body to the ragdoll state instead of
      // playing a clip by that name.
      if (toPlay[current] == "Ragdoll")
	body.StartNewAnimation(UpperBodyPhysics.RAGDOLL);
      else {
	body.animation.Stop();
	body.animation.Play(toPlay[current]);
      }
      current++;
    }
  }
}
