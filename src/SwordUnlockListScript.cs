/*
 * Drives a scrolling list of weapon cards tied to a 3D room: each card is a copy of a weapon from
 * the WeaponHandler, and the srw entry with the same weaponIndex supplies the camera spot, history
 * text and memory area. Update eases the camera toward the snapped card's spot, moves the list one
 * card at a time, and shows the history text once the camera settles. Select opens a confirm
 * window and arms the bringInGlowAt timer; Update then shows the glow area, ZoomIn arms
 * showAreaAt, and the memory area follows. BackToSphere or CancelUnlock clears the timers, and
 * spent tokens are saved in PlayerPrefs.
 */
using UnityEngine;

public class SwordUnlockListScript : MonoBehaviour
{
    public UIInteractivePanel[] panels;
    public SwordRoomWeapon[] srw;
    public Camera camera;
    public Texture2D inactiveCard;
    public Texture2D activeCard;
    public CurrentSwordSelectionButtons selectionButtons;
    public SpriteText confirmText;
    public AudioClip swooshSound;

    public GOBTriggeredAchievement[] achievements;

    public GameObject arrowLeft;
    public GameObject arrowRight;

    public GameObject glowArea;
    public GameObject glowAreaFadeCard;
    public GameObject whiteCard;
    public GameObject confirmButtons;
    
    public UIInteractivePanel historyText;
    public UIInteractivePanel confirmWindow;
    public UIInteractivePanel continueButton;
    public UIInteractivePanel xpRoot;

    /// <summary>
    /// Time stamps for the staged reveal; Mathf.Infinity means not scheduled, and with neither due
    /// Update hides the glow area and turns the main camera back on.
    /// </summary>
    float bringInGlowAt = Mathf.Infinity;
    float showAreaAt = Mathf.Infinity;
    float snapAt = Mathf.Infinity;

    int selection, lastSelection;
    WeaponDescriptor toUnlock;
    float lastScrollPos;
    GameObject snapped;
    /// <summary>
    /// -1 until the first snap is handled, so the first snapped card is accepted without Update's
    /// one-step limit.
    /// </summary>
    int lastSnapped = -1;
    /// <summary>
    /// Set when the glow area should go straight on to ZoomIn, as for an unlocked weapon or after
    /// ConfirmUnlock.
    /// </summary>
    bool viewMemory;
    bool returnToStartScreen;
    bool showMissionBookOnMap;

    UIScrollList scroll;

    /// <summary>
    /// Read from PlayerPrefs only in Awake; ConfirmUnlock keeps it and PlayerPrefs in step.
    /// </summary>
    int numTokens;
    WeaponHandler handler;

    void Awake()
    {
        // Both flags are deleted once read, so they affect only the load right after they were
        // set.
        if (PlayerPrefs.HasKey("toSwordSphereFromMission")) {
            showMissionBookOnMap = true;
            PlayerPrefs.DeleteKey("toSwordSphereFromMission");
        }

        if (PlayerPrefs.HasKey("showUnlock")) {
            int num = PlayerPrefs.GetInt("showUnlock");
            PlayerPrefs.DeleteKey("showUnlock");
            returnToStartScreen = true;
        }

        numTokens = PlayerPrefs.GetInt("numTokens", 0);

        Time.timeScale = 1.0f;
        Reset();

        scroll = GetComponentInChildren<UIScrollList>();

        // The scene needs an object tagged WeaponHandler, and each weaponIndex must be a valid
        // index into srw.
        handler = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();

        GameObject equipped = null;
        foreach (var weapon in handler.GetAllWeapons()) {
            GameObject item = (GameObject)Instantiate(weapon.gameObject);
            scroll.AddItem(item);

            bool unlocked = JCloudData.HasKey("weaponUnlock" + weapon.weaponIndex);
            srw[weapon.weaponIndex].SetActive(unlocked);

            foreach (var unlockRenderer in item.GetComponent<WeaponDescriptor>().unlockMemory) {
                // A lock marker shows only on a weapon not yet unlocked that can be opened now:
                // with at least one token or as a library unlock.
                unlockRenderer.enabled = (numTokens > 0 || item.GetComponent<WeaponDescriptor>().isLibraryUnlock) && !unlocked;
                var stext = unlockRenderer.GetComponent<SpriteText>();
                if (stext)
                    stext.enabled = unlockRenderer.enabled;
            }

            item.GetComponent<WeaponDescriptor>().viewMemory.renderer.enabled = unlocked;

            if (PlayerPrefs.HasKey("equippedWeapon") && (PlayerPrefs.GetInt("equippedWeapon") == weapon.weaponIndex))
                equipped = item;
        }

        // The saved equipped weapon becomes the starting card and selection; otherwise the list
        // starts at item 0.
        if (equipped != null) {
            scroll.ScrollToItem(equipped.GetComponent<UIListItemContainer>(), 1.0f);
            selection = lastSelection = equipped.GetComponent<UIListItemContainer>().Index;
        }
        else
            scroll.ScrollToItem(0, 1.0f);

        lastScrollPos = scroll.ScrollPosition;

        UpdateAchievements();
    }

    void UpdateAchievements()
    {
        foreach (var ach in achievements)
            ach.CheckNow();
    }

    /// <summary>
    /// Applies Awake's marker rule with the current token count, so after the last token is spent
    /// the markers on locked cards that are not library unlocks disappear.
    /// </summary>
    void UpdateUnlockIcons()
    {
        for (int i = 0; i < scroll.Count; ++i) {
            var weapon = scroll.GetItem(i).gameObject.GetComponent<WeaponDescriptor>();

            bool unlocked = JCloudData.HasKey("weaponUnlock" + weapon.weaponIndex);

            foreach (var unlockRenderer in weapon.unlockMemory) {
                unlockRenderer.enabled = (numTokens > 0 || weapon.isLibraryUnlock) && !unlocked;
                var stext = unlockRenderer.GetComponent<SpriteText>();
                if (stext)
                    stext.enabled = unlockRenderer.enabled;
            }

            weapon.viewMemory.renderer.enabled = unlocked;
        }
    }

    public void GoToMap()
    {
        // The main camera is off while the glow or memory area is shown, so leaving waits until
        // that view closes.
        if (!camera.enabled)
            return;

        // Coming from a mission, the flag is written back for the map scene; otherwise the saved
        // location is loaded, defaulting to startscreen 1.
        if (showMissionBookOnMap) {
            PlayerPrefs.SetInt("toSwordSphereFromMission", 1);
            PlayerPrefs.SetString("toLoad", "mapscene");
            Application.LoadLevel("loadingscene");
        }
        else {
            string load = PlayerPrefs.GetString("lastLocation", "startscreen 1");
            
            PlayerPrefs.SetString("toLoad", load);
            Application.LoadLevel("loadingscene");
        }
    }

    public void Reset()
    {
        foreach (var panel in panels)
            panel.BringIn();
    }

    public void ForwardOne()
    {
        if (!camera.enabled)
            return;

        // Clamped to the last card, so at the end the list re-snaps to the same card; lastSnapped
        // is set first so Update sees no jump to correct.
        var idx = Mathf.Min(scroll.SnappedItem.Index + 1, scroll.Count - 1);
        lastSnapped = idx;
        ScrollTo(scroll.GetItem(idx), 0.2f);
    }

    public void BackOne()
    {
        if (!camera.enabled)
            return;

        // Clamped at 0, in the same way as ForwardOne.
        var idx = Mathf.Max(scroll.SnappedItem.Index - 1, 0);
        lastSnapped = idx;
        ScrollTo(scroll.GetItem(idx), 0.2f);
    }

    void ScrollTo(IUIListObject item, float scrollTime)
    {
        if (audio && swooshSound) {
            audio.PlayOneShot(swooshSound);
        }

        // Arrows hide at the ends: with 5 cards, index 0 hides the left arrow and index 4 the
        // right.
        arrowLeft.SetActiveRecursively(item.Index > 0);
        arrowRight.SetActiveRecursively(item.Index < scroll.Count - 1);

        scroll.ScrollToItem(item, scrollTime);
    }

    void Update()
    {
        if (Application.isEditor) {
            if (Input.GetKeyDown(KeyCode.Equals)) {
                // Editor keys change only PlayerPrefs; numTokens picks the change up the next time
                // Awake runs.
                PlayerPrefs.SetInt("numTokens", PlayerPrefs.GetInt("numTokens", 0) + 1);
            }
            else if (Input.GetKeyDown(KeyCode.Minus)) {
                PlayerPrefs.SetInt("numTokens", PlayerPrefs.GetInt("numTokens", 0) - 1);
            }
        }
 
        if (camera.enabled && Input.GetKeyDown(KeyCode.Escape)) {
            GoToMap();
        }

        // keyboard is only opened outside the editor; when typing ends, the token is spent through
        // ConfirmUnlock.
        if (waitForPuzzle && keyboard != null) {
            puzzleText.Text = '-' + keyboard.text + '-';
            if (keyboard.done) {
                keyboard = null;
                waitForPuzzle = false;
                puzzleText.Text = string.Empty;

                ConfirmUnlock();
            }
        }

        // Stages are checked latest first: showAreaAt swaps the glow area for the memory area,
        // bringInGlowAt first shows the glow area, and with neither due the main camera stays on.
        if (Time.time > showAreaAt) {
            // The active check makes the swap run once rather than every frame.
            if (!srw[toUnlock.weaponIndex].memoryArea.active) {
                bringInGlowAt = Mathf.Infinity;

                glowArea.SetActiveRecursively(false);

                srw[toUnlock.weaponIndex].memoryArea.SetActiveRecursively(true);
                camera.enabled = false;

                continueButton.BringIn();
            }
        }
        else if (Time.time > bringInGlowAt) {
            if (!glowArea.gameObject.active) {
                glowArea.SetActiveRecursively(true);

                glowArea.GetComponentInChildren<Camera>().animation.Stop();
                // The glow camera position and the fade card's alpha are reset before any zoom
                // plays.
                glowArea.GetComponentInChildren<Camera>().transform.localPosition = new Vector3(0, 0, -48.34763f);
                glowAreaFadeCard.animation.Stop();
                glowAreaFadeCard.GetComponentInChildren<MeshRenderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.0f));

                foreach (var p in glowArea.GetComponentsInChildren<ParticleSystem>()) {
                    p.Clear();
                    p.Play();
                }

                camera.enabled = false;

                // A locked weapon waits here for ConfirmUnlock, which then calls ZoomIn.
                if (viewMemory)
                    ZoomIn();
            }
        }
        else {
            glowArea.SetActiveRecursively(false);
            camera.enabled = true;
        }

        // Limits each correction to one card: lastSnapped 2 and a snap to 5 give dif 3, so idx
        // becomes 3 and the list moves one card.
        if (scroll.SnappedItem != null && lastSnapped != scroll.SnappedItem.Index) {
            var idx = scroll.SnappedItem.Index;
            var dif = idx - lastSnapped;

            if (lastSnapped != -1 && Mathf.Abs(dif) > 1)
                idx = lastSnapped + dif / Mathf.Abs(dif);

            lastSnapped = idx;
            ScrollTo(scroll.GetItem(idx), 0.2f);
        }

        float scrollAxis = Input.GetAxis("Vertical");

        // While the list moves, the history text is hidden at most every 0.5 s and snapAt is
        // pushed ahead; the alpha test also catches text left showing while nothing was scheduled.
        if (Mathf.Abs(scroll.ScrollPosition - lastScrollPos) > 0.001) {
            lastScrollPos = scroll.ScrollPosition;
            if (Time.time >= snapAt || (snapAt == Mathf.Infinity && historyText.GetComponent<SpriteText>().color.a != 0.0f)) {
                historyText.Dismiss();
                snapAt = Time.time + 0.5f;
            }
        }
        else {
            var idx = scroll.SnappedItem.gameObject.GetComponent<WeaponDescriptor>().weaponIndex;

            // Once the list is still and the camera is within 1 unit of the card's spot, the text
            // is filled, only that room entry is marked current, and snapAt goes to Infinity so
            // this runs once per stop.
            if (Time.time >= snapAt) {
                if ((camera.transform.position - srw[idx].cam.transform.position).magnitude < 1) {
                    historyText.GetComponentInChildren<SpriteText>().Text = srw[idx].text;
                    for (int i = 0; i < srw.Length; ++i) {
                        if (i == idx)
                            srw[i].SetCurrent(true);
                        else
                            srw[i].SetCurrent(false);
                    }

                    historyText.BringIn();
                    snapAt = Mathf.Infinity;
                }
            }
        }

        // A newly snapped card updates the selection buttons and sets snapAt to now, so its text
        // can show as soon as the camera arrives.
        if (snapped != scroll.SnappedItem.gameObject) {
            selectionButtons.SetSelection(scroll.SnappedItem.Index);
            snapped = scroll.SnappedItem.gameObject;
            snapAt = Time.time;
        }

        if (scroll.SnappedItem != null) {
            var myidx = scroll.SnappedItem.gameObject.GetComponent<WeaponDescriptor>().weaponIndex;
            // Each frame covers a share of the remaining gap: at 60 fps about 3.3%, so the camera
            // slows as it nears the spot.
            camera.transform.position = Vector3.Lerp(camera.transform.position, srw[myidx].cam.transform.position, Time.deltaTime * 2.0f);
            camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, srw[myidx].cam.transform.rotation, Time.deltaTime * 2.0f);
        }

        if (Input.GetButtonDown("Jump")) {
            Select(scroll.SnappedItem.gameObject.GetComponent<WeaponDescriptor>().weaponIndex);
        }
    }

    public void BackToSphere() { BackToSphere(-1); }
    /// <summary>
    /// Closes a memory view: XP panel back, confirm window dismissed, markers refreshed, both
    /// timers cleared and the memory area hidden; toUnlock must already be set by Select.
    /// </summary>
    public void BackToSphere(int idx)
    {
        xpRoot.BringIn();
        confirmWindow.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);

        UpdateUnlockIcons();

        continueButton.Dismiss();

        showAreaAt = Mathf.Infinity;
        bringInGlowAt = Mathf.Infinity;

        srw[toUnlock.weaponIndex].memoryArea.SetActiveRecursively(false);
        camera.enabled = true;
    }

    public void CancelUnlock()
    {
        // Clearing the glow timer lets Update's idle branch hide the glow area and turn the main
        // camera back on.
        bringInGlowAt = Mathf.Infinity;
        // A puzzle unlock stops waiting for its word, so later typing spends nothing.
        waitForPuzzle = false;
        if (keyboard != null) {
            keyboard.active = false;
            puzzleText.Text = string.Empty;
        }
        
        confirmWindow.Dismiss();
        xpRoot.BringIn();
    }

    void ZoomIn()
    {
        // 3.5 s from now Update replaces the glow area with the memory area.
        showAreaAt = Time.time + 3.5f;

        glowArea.GetComponentInChildren<Camera>().animation.Play();

        confirmWindow.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
    }

    public void ConfirmUnlock()
    {
        // With no tokens nothing happens, so numTokens does not go below 0 here.
        if (numTokens <= 0)
            return;

        // Before the glow area shows its camera can't be found; Update zooms in once it shows.
        if (glowArea.active)
            ZoomIn();
        else
            viewMemory = true;

        int weaponIndex = toUnlock.weaponIndex;
        handler.UnlockWeapon(weaponIndex);
        numTokens--;
        PlayerPrefs.SetInt("numTokens", numTokens);

        selectionButtons.ResetButtons();

        srw[weaponIndex].SetActive(true);
        srw[weaponIndex].SetCurrent(true);

        // Only this weapon's markers change here; other cards are refreshed by UpdateUnlockIcons
        // in BackToSphere.
        foreach (var unlockRenderer in toUnlock.unlockMemory) {
            unlockRenderer.enabled = false;
            var stext = unlockRenderer.GetComponent<SpriteText>();
            if (stext)
                stext.enabled = unlockRenderer.enabled;
        }

        toUnlock.viewMemory.renderer.enabled = true;

        UpdateAchievements();
    }

    bool waitForPuzzle = false;
    TouchScreenKeyboard keyboard;
    public SpriteText puzzleText;

    public void Select(int index)
    {
        toUnlock = null;
        for (int i = 0; i < scroll.Count; ++i) {
            toUnlock = scroll.GetItem(i).gameObject.GetComponent<WeaponDescriptor>();
            if (toUnlock.weaponIndex == index)
                break;
        }

        bool unlocked = JCloudData.HasKey("weaponUnlock" + index);

        // A locked weapon needs a token unless it is a library unlock; otherwise the selection is
        // ignored.
        if (!unlocked && numTokens <= 0 && !toUnlock.isLibraryUnlock)
            return;

        // Already unlocked: the glow shows after 1 s and zooms straight in, with the confirm
        // buttons hidden.
        if (unlocked) {
            viewMemory = true;
            bringInGlowAt = Time.time + 1.0f;

            confirmWindow.BringIn();
            confirmButtons.SetActiveRecursively(false);
        }
        else {
            // Library unlocks leave this scene for the start screen with the jumpToLoreseeker flag
            // set.
            if (toUnlock.isLibraryUnlock) {
                PlayerPrefs.SetString("toLoad", "startscreen 1");
                PlayerPrefs.SetInt("jumpToLoreseeker", 1);
                Application.LoadLevel("loadingscene");
                return;
            }

            // Locked with a token: the glow shows after 1 s but waits for ConfirmUnlock before
            // zooming.
            viewMemory = false;
            bringInGlowAt = Time.time + 1.0f;

            // Puzzle unlocks wait for typed input instead of a yes or no; on devices a keyboard
            // opens with its own field hidden, and Update echoes the text into puzzleText.
            if (toUnlock.isPuzzleUnlock) {
                waitForPuzzle = true;
                confirmText.Text = "Remember " + toUnlock.weapon.name;

                if (!Application.isEditor) {
                    TouchScreenKeyboard.hideInput = true;
                    keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false);
                }
            }
            else
                confirmText.Text = "Remember " + toUnlock.weapon.name + '?';

            confirmButtons.SetActiveRecursively(true);
            confirmWindow.BringIn();
        }

        // The XP panel stays hidden while the confirm window is up; CancelUnlock and BackToSphere
        // bring it back.
        xpRoot.Dismiss();

        foreach (var unlockRenderer in toUnlock.unlockMemory) {
            unlockRenderer.enabled = (numTokens > 0 || toUnlock.isLibraryUnlock) && !unlocked;
            var stext = unlockRenderer.GetComponent<SpriteText>();
        }

        toUnlock.viewMemory.renderer.enabled = unlocked;
    }
}
