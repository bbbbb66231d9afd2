/*
 * Swaps level images between two renderers. The new texture goes on current, current's old texture
 * moves to prev, and each plays its named clip. Because TransitionTo() enables current first, the
 * copy into prev always happens. DismissAll plays level_load_scene_anim on both.
 */
using UnityEngine;

public class LevelImageTransitions : MonoBehaviour {

    public MeshRenderer current;
    public MeshRenderer prev;

    public void TransitionTo ()
    {
        current.enabled = true;
        current.animation.Play("level_load_scene_anim_out");
    }

    public void TransitionTo (Texture2D texture)
    {
        this.TransitionTo();
        prev.enabled = true;
        if (current.enabled)
        {
            prev.material.mainTexture = current.material.mainTexture;
            prev.animation.Play("level_load_scene_anim");
        }
        current.enabled = true;
        current.material.mainTexture = texture;
    }

    public void DismissAll ()
    {
        current.animation.Play("level_load_scene_anim");
        prev.animation.Play("level_load_scene_anim");
    }
}
