/*
 * Loads the scene named by the toLoad key, defaulting to startscreen 1. The scene is saved as
 * lastLocation unless it is sword_sphere or loreseeker_unlock, or it is the start screen while
 * jumpToLoreseeker is set.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{

    string toLoad;
    AsyncOperation loading;

    void Start()
    {
        toLoad = PlayerPrefs.GetString("toLoad", "startscreen 1");
        if (toLoad != "sword_sphere" && toLoad != "loreseeker_unlock" && !(toLoad == "startscreen 1" && PlayerPrefs.HasKey("jumpToLoreseeker")))
        {
            PlayerPrefs.SetString("lastLocation", toLoad);
        }
        Application.LoadLevel(toLoad);
    }
}
