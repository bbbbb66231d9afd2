/*
 * Serializable record pairing a scene name and mission number with a loading texture and colour.
 */
using UnityEngine;

[System.Serializable]
public class LoadingImageInfo {

    public string sceneName;
    public int mission;
    public Texture2D texture;
    public Color loadingColor;

}
