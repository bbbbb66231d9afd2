/*
 * Draws one 80×80 button per scene name in a row starting at x=32 and spaced 96 pixels apart, and
 * loads the scene whose button is clicked.
 */
using UnityEngine;

public class LevelSelectScriptButtons : MonoBehaviour {

    public string[] levels;

    void OnGUI ()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            Rect buttonRect = new Rect(i*96 + 32, 32, 80, 80);
            if (GUI.Button(buttonRect, levels[i]))
            {
                Application.LoadLevel(levels[i]);
            }
        }
    }

}
