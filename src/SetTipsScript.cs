using UnityEngine;

public class SetTipsScript : MonoBehaviour {
	public TextAsset tips;
	public SpriteText text;

    void Awake () {
        SetText();
    }

    private void SetText () {
        // Each line is one tip, and a trailing newline gives an empty tip. Random.value can be 1,
        // which would index past the end.
        string[] tipsArray = tips.text.Split('\n');
        text.Text = tipsArray[(int)(Random.value * tipsArray.Length)];
    }

    void Update() {
        // Pressing 0 in the editor picks a new tip, for testing.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha0)) {
            SetText();
        }
    }
}
