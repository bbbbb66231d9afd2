using UnityEngine;

/// <summary>
/// Power button face: a cover child scaled along y to the fraction of the cooldown still left,
/// gone when the power is ready.
/// </summary>
public class PowerButtonAnimScript : MonoBehaviour {
	public Transform coolDownCover;

	public float coolDownPercentage;
	private float fullHeight = -1f;

	public void SetCoolDownPercentage(float percent) {
		coolDownPercentage = Mathf.Clamp(percent, 0f, 1f);
		if (coolDownCover) {
			if (fullHeight < 0f) {
				fullHeight = coolDownCover.localScale.y;
			}
			Vector3 scale = coolDownCover.localScale;
			coolDownCover.localScale = new Vector3(scale.x, fullHeight * coolDownPercentage, scale.z);
		}
	}
}
