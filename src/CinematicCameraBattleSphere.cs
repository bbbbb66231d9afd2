/*
 * Moves this camera onto the main camera over a timed transition, then disables it on arrival. The
 * first five-second transition starts on the first frame where time runs at full speed.
 */
using UnityEngine;

public class CinematicCameraBattleSphere : MonoBehaviour {
  public Camera mainCamera;

  float transitionEnd = -1;
  float transitionStarted;
  Vector3 startPosition;
  Quaternion startRotation;
  bool started = false;

  public void TransitionBack(float transitionTime)
  {
    transitionStarted = Time.time;
    transitionEnd = Time.time + transitionTime;
    startPosition = transform.position;
    startRotation = transform.rotation;
  }
  
  // Update is called once per frame
  void Update () {
    // While time is slowed or paused, nothing advances, not even the first transition.
    if (Time.timeScale < 1) {
      return;
    }

    if (!started) {
      started = true;
      TransitionBack(5);
    }

    if (Time.time < transitionEnd) {
      camera.enabled = true;
      float interp = (Time.time - transitionStarted) / (transitionEnd - transitionStarted);
      // Cubing makes the blend start slowly: halfway through, the fraction is 0.125. Each frame
      // slerps from the current pose, so the approach compounds.
      interp = interp * interp * interp;
      
      transform.position = Vector3.Slerp(transform.position, mainCamera.transform.position, interp);
      transform.rotation = Quaternion.Slerp(transform.rotation, mainCamera.transform.rotation, interp);

    } else if (transitionEnd > 0) {
      camera.enabled = false;
      transitionEnd = -1;
      transform.position = mainCamera.transform.position;
      transform.rotation = mainCamera.transform.rotation;
    }
  }
}
