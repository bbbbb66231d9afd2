using UnityEngine;

/// <summary>
/// On-screen health bar: a bar transform scaled along x to the health fraction, the fighter's
/// name and, when asked, the health as a number.
/// </summary>
public class HealthBarScript : MonoBehaviour {
	public Transform bar;
	public SpriteText nameText;
	public SpriteText healthText;

	public bool showHealthText;
	public bool deleteOnStart;

	// The fraction now shown, and the one it fell from on the last break.
	public float shownFraction = 1f;
	public float brokenFrom = 1f;
	private float maxHealth;
	private float fullWidth = -1f;

	void Start() {
		if (deleteOnStart) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Breaks the bar from the fraction before to after (both 0..1); (0, 0) empties it.
	/// </summary>
	public void BreakPiece(float before, float after) {
		brokenFrom = before;
		shownFraction = Mathf.Clamp(after, 0f, 1f);
		if (bar) {
			if (fullWidth < 0f) {
				fullWidth = bar.localScale.x;
			}
			Vector3 scale = bar.localScale;
			bar.localScale = new Vector3(fullWidth * shownFraction, scale.y, scale.z);
		}
		ShowHealthText();
	}

	public void SetName(string name) {
		if (nameText) {
			nameText.Text = name;
		}
	}

	public void SetMaxHealthValue(float maxHealth) {
		this.maxHealth = maxHealth;
		ShowHealthText();
	}

	private void ShowHealthText() {
		if (healthText) {
			healthText.Text = showHealthText ? Mathf.CeilToInt(shownFraction * maxHealth) + " / " + Mathf.CeilToInt(maxHealth) : string.Empty;
		}
	}
}
