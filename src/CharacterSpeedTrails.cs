/*
 * Wraps this object's TrailRenderer so other code can swap its material for a while.
 * RevertMaterial later restores the material and enabled flag captured in Start or by
 * ResetInitial.
 */
using UnityEngine;

public class CharacterSpeedTrails : MonoBehaviour {
  Material originalTrail;
  TrailRenderer trail;
  bool initialEnabled;
  // Use this for initialization
  void Start () {
    trail = GetComponent<TrailRenderer>();
    ResetInitial(trail.material, trail.enabled);
  }

  public Material GetMaterial()
  {
    return trail.material;
  }

  public bool IsEnabled()
  {
    // Testing trail first makes this return false before Start has found the renderer.
    return trail && trail.enabled;
  }

  public void SetMaterial(Material m)
  {
    if (!trail) {
      trail = GetComponent<TrailRenderer>();
    }
    // Passing a null material hides the trail instead of clearing it.
    if (m != null) {
      trail.material = m;
      trail.enabled = true;
    } else {
      trail.enabled = false;
    }
  }

  public void ResetInitial(Material mat, bool en)
  {
    initialEnabled = en;
    originalTrail = mat;
    trail.material = mat;
    trail.enabled = en;
  }

  public void RevertMaterial()
  {
    trail.material = originalTrail;
    trail.enabled = initialEnabled;
  }
}
