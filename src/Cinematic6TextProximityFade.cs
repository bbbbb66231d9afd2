using UnityEngine;

public class Cinematic6TextProximityFade : MonoBehaviour {
  public Camera followCam;

  SpriteText text;
  public float proximityFade = 1600.0f;

  // Use this for initialization
  void Start () {
    text = this.GetComponent<SpriteText>();
  }
  
  // Update is called once per frame
  void Update () {
    Color c = text.Color;
    // Squared distance avoids a square root. With the default 1600, alpha is 1 at the camera, 0.5
    // at 800 (about 28 units away) and 0 from 40 units out.
    c.a = Mathf.Clamp(1 - (followCam.transform.position - transform.position).sqrMagnitude / proximityFade, 0, 1);
    text.Color = c;
  }
}
