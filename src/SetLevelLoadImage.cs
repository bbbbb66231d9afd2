/*
 * On its first Update, sets text as the main texture of the material on the object tagged
 * "LevelLoadImage".
 */
using UnityEngine;

public class SetLevelLoadImage : MonoBehaviour {
    public Texture2D text;
    private bool setImage = false;

	void Update () {
        if (!setImage) {
            setImage = true;
            Renderer rend = GameObject.FindGameObjectWithTag("LevelLoadImage").renderer;
            rend.renderer.material.mainTexture = text;

        }
	}
}
