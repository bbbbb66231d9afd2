/*
 * The first time a scene sees this id in PlayerPrefs, it records the id and brings in the panel. A
 * click dismisses the panel only after two seconds of real time. If no locked library weapons
 * remain, the click also returns to the start screen through the loading scene.
 */
using UnityEngine;

public class LoreseekerUnlockedStage : MonoBehaviour {

	public UIInteractivePanel panel;
    public string id;
    public WeaponHandler handler;
    private bool visible;
    private float startTime;

	void Start () {
        Time.timeScale = 1;
        // Real time is used so the two-second delay in Click holds whatever timeScale is.
        startTime = Time.realtimeSinceStartup;
        if (!PlayerPrefs.HasKey(id))
        {
            PlayerPrefs.SetInt(id, 1);
            panel.BringIn();
            visible = true;
        }
	}

    public void Click()
    {
        if (Time.realtimeSinceStartup - startTime > 2 && visible)
        {
            panel.Dismiss();
            visible = false;
            if (handler.GetLockedLibraryWeapons().Count == 0)
            {
                PlayerPrefs.SetString("toLoad", "startscreen 1");
                Application.LoadLevel("loadingscene");
            }
        }
    }
}
