/*
 * Each frame, sets a renderer's _TintColor alpha from its squared distance to a camera.
 */
using UnityEngine;

public class ProximityFadeMaterial : MonoBehaviour {
	public Camera followCam;
	public float proximityFade = 1600;
	public float scale = 1;
	public Renderer toFade;
	public bool reverse = false;

	void Update () {
		Color currentColor = toFade.material.GetColor ("_TintColor");
		// With the default 1600, a camera 20 units away gives 400/1600 = 0.25, so alpha 0.75 (0.25
		// when reversed), times scale.
		float dist = (followCam.transform.position - transform.position).sqrMagnitude/(proximityFade);
		currentColor.a = Mathf.Clamp(reverse ? dist : 1f - dist, 0, 1);
		currentColor.a *= scale;
		toFade.material.SetColor("_TintColor", currentColor);
	}
}
