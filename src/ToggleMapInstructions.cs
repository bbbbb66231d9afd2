/*
 * Shows the map instruction panels by itself on the first map visit, remembered by a PlayerPrefs
 * key, and lets Toggle show or hide all panels together, tracked in visible.
 */
using UnityEngine;

public class ToggleMapInstructions : MonoBehaviour
{
    public UIInteractivePanel[] panels;
    bool visible = false;

    // Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey("firstTimeToMap")) {
            Toggle();
            PlayerPrefs.SetInt("firstTimeToMap", 1);
        }
	}

    public void Dismiss()
    {
        foreach (var panel in panels)
            panel.Dismiss();
        visible = false;
    }

    public void Toggle()
    {
        if (!visible) {
            foreach (var panel in panels)
                panel.BringIn();
            visible = true;
        }
        else {
            Dismiss();
        }
    }
}
