using UnityEngine;

/// <summary>
/// Start screen that loads nextScene on the jump button or a tap.
/// </summary>
public class StartScreenTempScript : MonoBehaviour {
	public UIInteractivePanel loadSurvivalMode;
	public string nextScene;
	
	private bool flyThrough = true;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Jump") || Input.GetMouseButtonDown(0)) {
			Application.LoadLevel(nextScene);
		}
	}
}
