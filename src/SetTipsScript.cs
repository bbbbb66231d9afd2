using UnityEngine;

public class SetTipsScript : MonoBehaviour {
	public TextAsset tips;
	public SpriteText text;

    void Awake () {
        SetText();
    }

    private void SetText () {
        // Each line is one tip; empty lines, such as after a trailing newline, are skipped.
        string[] tipsArray = tips.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        text.Text = tipsArray[Random.Range(0, tipsArray.Length)];
    }

    void Update() {
        // Pressing 0 in the editor picks a new tip, for testing.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha0)) {
            SetText();
        }
    }
}
