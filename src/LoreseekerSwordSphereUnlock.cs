/*
 * Offers one library weapon for unlocking. Start shows it with an outline when locked, or hides
 * its text and mesh when available. SelectWeapon unlocks it once, but only while
 * showLibraryUnlocks is set, and starts the glow camera animation. When that animation stops,
 * Update goes to the sword sphere through the loading scene.
 */
using UnityEngine;
using System;

public class LoreseekerSwordSphereUnlock : MonoBehaviour
{
    public WeaponDescriptor weapon;
    public SpriteText text;
    public ParticleSystem outlineEffect;
    public Renderer mesh;
    public Renderer locked;

    public GameObject glowArea;
    public Camera glowAreaCam;

    bool isLocked;
    WeaponHandler handler;

    bool returnToSphere;
    float leaveAt = float.PositiveInfinity;

    void Start()
    {
        handler = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
        // Under a parent with no locked library weapons left, Start ends here with isLocked false,
        // so SelectWeapon does nothing.
        if (transform.parent && handler.GetLockedLibraryWeapons().Count == 0)
        {
            return;
        }
        if (!handler.IsWeaponAvailable(weapon.weaponIndex))
        {
            outlineEffect.Play();
            locked.enabled = false;
            isLocked = true;
        }
        else
        {
            isLocked = false;
            text.renderer.enabled = false;
            mesh.enabled = false;
        }
    }

    public void GoToSphere(int unlocked)
    {
        if (unlocked >= 0)
        {
            // A negative argument leaves showUnlock unset while still going to the sword sphere.
            PlayerPrefs.SetInt("showUnlock", unlocked);
        }
        PlayerPrefs.SetString("toLoad", "sword_sphere");
        Application.LoadLevel("loadingscene");
    }

    void Update()
    {
        // leaveAt works as a flag: SelectWeapon sets it, and it is reset here so GoToSphere runs
        // once. When to leave is decided by the animation ending, not by the stored time.
        if (leaveAt != float.PositiveInfinity && !glowAreaCam.animation.isPlaying)
        {
            leaveAt = float.PositiveInfinity;
            GoToSphere(weapon.weaponIndex);
        }
    }

    public void SelectWeapon()
    {
        if (!isLocked || !PlayerPrefs.HasKey("showLibraryUnlocks"))
        {
            return;
        }
        handler.UnlockWeapon(weapon.weaponIndex);
        // Records the unlock time as the DateTime.ToBinary value in string form.
        PlayerPrefs.SetString("lastLibraryUnlock", System.DateTime.Now.ToBinary() + "");
        PlayerPrefs.DeleteKey("showLibraryUnlocks");
        leaveAt = Time.time + 1f;
        glowArea.SetActiveRecursively(true);
        glowAreaCam.animation.Play();
    }
}
