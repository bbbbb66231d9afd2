/*
 * Menu actions that each store a target scene name under the "toLoad" preference and then switch
 * to "loadingscene". The preference carries the target across the scene change, so the name must
 * match a real scene, including the space in "startscreen 1".
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {
    public void LoadSurvivalMode () {
        PlayerPrefs.SetString("toLoad","survival_mode2");
        Application.LoadLevel("loadingscene");
    }

    public void LoadEelCave () {
        PlayerPrefs.SetString("toLoad", "eel_cave");
        Application.LoadLevel("loadingscene");
    }

    public void LoadDevLevelSelect () {
        PlayerPrefs.SetString("toLoad", "levelselect");
        Application.LoadLevel("loadingscene");
    }

    public void LoadStartScreen () {
        PlayerPrefs.SetString("toLoad", "startscreen 1");
        Application.LoadLevel("loadingscene");
    }

    public void LoadBlackClefts () {
        PlayerPrefs.SetString("toLoad", "fight_build_spawners");
        Application.LoadLevel("loadingscene");
    }

    public void LoadBattleSphere () {
        PlayerPrefs.SetString("toLoad", "battle_sphere");
        Application.LoadLevel("loadingscene");
    }
}
