/*
 * Controls the map scene. Start resets the time scale and draws the XP ring: full once enough
 * tokens are held, otherwise an arc showing progress toward the next token. Escape leads to the
 * main menu while the map detail is hidden. Each scene change stores its target under "toLoad" and
 * opens the loading scene.
 */
using UnityEngine;

public class MapScript : MonoBehaviour {
	
	public BuildCircleMesh xp;
	public WeaponHandler w;
	public MapDetail map;
		
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		if (xp) {
			if (w == null) {
				w = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
			}
			// The ring is drawn full once the tokens held reach the number of unlockable weapons.
			if (w.GetNumUnlockable () <= PlayerPrefs.GetInt ("numTokens", 0)) {
				xp.fullCircle = true;
			} else {
				// Progress maps 0..800000 XP onto an arc that widens symmetrically. For example,
				// 400000 gives 170 - 0.5 * 160 = 90, so the arc runs from 90 to 270; at 0 it runs
				// from 170 to 190.
				float startAngle = 170 - PlayerPrefs.GetInt ("xpToNextToken", 0) / 800000.0f * 160;
				xp.startAngle = startAngle;
				xp.endAngle = 360 - startAngle;
				xp.circleWidth = 7.5f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (map && !map.IsVisible () && Input.GetKeyDown (KeyCode.Escape)) {
			GoToMainMenu ();
		}
	}
	
	public void GoToMap () {
		PlayerPrefs.SetString ("toLoad", "mapscene");
		Application.LoadLevel ("loadingscene");
	}
	
	public void GoToMainMenu () {
		PlayerPrefs.SetString ("toLoad", "startscreen 1");
		Application.LoadLevel ("loadingscene");
	}
	
	public void GoToSwordSphere () {
		PlayerPrefs.SetString ("toLoad", "sword_sphere");
		Application.LoadLevel ("loadingscene");
	}
}
