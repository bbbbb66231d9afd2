/*
 * Runs the player's level start, end screen and upward-swipe kill effects, mostly from frame
 * checks in Update. The first unpaused Update calls Begin, which equips the saved weapon and
 * starts a two-second pre-animation. After that, startAt schedules a 1.15-second appear phase that
 * spawns particles, shows the hidden model and then starts the game, after which Started() returns
 * true. Reset and StartNextMission rewind these flags so the sequence replays. BringInOutro
 * computes the currency award and shows one of two panels, keeping it so it can be dismissed
 * later.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// Drives the player's appear intro, the end-of-level outro with its currency award, and the head
/// toss on upward-swipe kills.
/// </summary>
public class PlayerScript : DeathListener
{
    public SkinnedMeshRenderer body;
    public GameObject root;
    public GameObject appearEmitter;
    public OutroScript outroPanel;
    public OutroScript winOutroPanel;
    private OutroScript currentOutro;
    public AudioClip winClip;
    public AudioClip dieClip;
    public AudioClip appearSound;
    public AudioClip startSound;
    public GameObject mainHUD;
    public GameObject xpboost;
    public bool customCharacter;

    /// <summary>
    /// True until the end of the first Update after a reset; that frame hides the model, and the
    /// game cannot start while it is set.
    /// </summary>
    private bool init = true;

    private bool started;
    /// <summary>
    /// Positive infinity marks the appear phase as not yet scheduled; Update compares against it
    /// directly.
    /// </summary>
    private float startAt = float.PositiveInfinity;
    private float startTime = 1.15f;

    private bool reappeared;
    private float preAnimEnd;
    private float preAnimTime = 2f;
    private GameObject appear;

    private void Awake()
    {
        // A stored FancyGraphics of 0, which is also the default when unset, picks vertex-lit
        // rendering; any other value picks forward rendering.
        Camera.main.renderingPath = PlayerPrefs.GetInt("FancyGraphics", 0) == 0 ? RenderingPath.VertexLit : RenderingPath.Forward;
        Application.targetFrameRate = 60;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);

        JCloudData.SetInt("weaponUnlock3", 0);
    }

    private bool begun = false;
    /// <summary>
    /// Rewinds the start sequence so the next unpaused Update calls Begin again and hides the
    /// model; preAnimEnd needs no reset because Begin overwrites it. An object tagged
    /// SwordSelection must exist.
    /// </summary>
    public void Reset()
    {
        init = true;
        begun = false;
        started = false;
        reappeared = false;
        startAt = float.PositiveInfinity;

        GameObject swordSelect = GameObject.FindGameObjectWithTag("SwordSelection");
        swordSelect.GetComponent<SwordSelectScript>().Reset();
    }

    private void Begin()
    {
        audio.PlayOneShot(startSound);

        // Saves 0 when no weapon is stored, so the lookup below always has an ID.
        if (!PlayerPrefs.HasKey("equippedWeapon"))
            PlayerPrefs.SetInt("equippedWeapon", 0);
        int equippedWeapon = PlayerPrefs.GetInt("equippedWeapon");

        SwordDescription wd = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>().GetWeaponByID(equippedWeapon).weapon;

        // If a sword is already held, every Power object in the scene is destroyed first; both
        // branches then equip the saved weapon.
        if (GetComponentInChildren<SwordFollowerScript>().sword)
        {
            foreach (Object o in FindObjectsOfType(typeof(Power)))
                Destroy(((Power)o).gameObject);
            GetComponentInChildren<SwordFollowerScript>().SetSword(wd);
        }
        else
            GetComponentInChildren<SwordFollowerScript>().SetSword(wd);

        preAnimEnd = Time.time + preAnimTime;
    }

    public void StartNextMission()
    {
        if (currentOutro != null)
        {
            currentOutro.Dismiss();
            currentOutro = null;
        }

        Reset();
    }

    public void BringInOutro(bool succeeded)
    {
        float robotPoints = PlayerStats.GetPlayerStats().GetScore();
        float robotsKilled = PlayerStats.GetPlayerStats().GetNumKills();
        
        // On failure the camera's running audio is cut so only the die clip is heard.
        if (!succeeded)
            Camera.mainCamera.audio.Stop();
        Camera.mainCamera.audio.PlayOneShot(succeeded ? winClip : dieClip);

        //Calculate robo-bux gained
        float robuxGained = 0f;
        // With a MissionScript present the award is the score plus 150000 on success; otherwise it
        // is 6 × score^0.9, e.g. score 1000 gives about 6 × 501.2 ≈ 3007.
        if (FindObjectOfType(typeof(MissionScript)))
        {
            if (succeeded)
                robuxGained += 150000;

            robuxGained += robotPoints;
        }
        else
            robuxGained = 6f * Mathf.Pow(robotPoints, 0.9f);
        
        //Show outro panel
        if (succeeded)
        {
            TimeSlowManager.GetTimeSlowManager().Pause();
            currentOutro = winOutroPanel;
        }
        else
            currentOutro = outroPanel;

        currentOutro.BringIn(succeeded, robotPoints, robotsKilled, robuxGained);

        //Hide main HUD elements
        mainHUD.SetActiveRecursively(false);
    }

    public bool Started()
    {
        return started;
    }

    private void Update()
    {
        if (TimeSlowManager.GetTimeSlowManager().IsPaused())
            return;

        if (!begun)
        {
            begun = true;
            Begin();
        }

        //Before the level starts
        if (Time.time >= preAnimEnd && startAt == float.PositiveInfinity)
        {
            // Taken once per start sequence: startAt becomes finite here, so this branch is
            // skipped until Reset.
            startAt = Time.time + startTime;

            GetComponentInChildren<UpperBodyPhysics>().SetAnimationPlay(true);
        }
        else if (startAt < float.PositiveInfinity)
        {
            // Once startAt has passed, this runs on every unpaused frame and calls StartGame each
            // time.
            if (!init && Time.time >= startAt)
            {
                TimeSlowManager.GetTimeSlowManager().StartGame();
                started = true;
            }
            else if (!started)
            {
                // Elapsed fraction of the appear phase, e.g. 0.115 s after scheduling, 1 −
                // 1.035/1.15 = 0.1.
                float percent = 1f - ((startAt - Time.time) / startTime);

                if (percent > 0.001f && appear == null)
                {
                    // One emitter per bone, parented to an object at the bones' mean position; all
                    // are destroyed after five seconds.
                    appear = new GameObject();
                    Vector3 center = Vector3.zero;
                    foreach (Transform t in body.bones)
                        center += t.position;
                    appear.transform.position = center / body.bones.Length;

                    foreach (Transform t in body.bones)
                    {
                        GameObject emitter = (GameObject)Instantiate(appearEmitter, t.position, Quaternion.identity);
                        emitter.transform.parent = appear.transform;
                    }

                    Destroy(appear, 5f);
                }

                // Past 10 percent, every mesh renderer under root is shown, weapon-layer ones
                // included, along with the skinned body.
                if (percent > 0.1f && !reappeared)
                {
                    reappeared = true;

                    audio.PlayOneShot(appearSound);

                    foreach (MeshRenderer mr in root.GetComponentsInChildren<MeshRenderer>())
                    {
                        mr.enabled = true;
                    }
                    body.enabled = true;
                }
            }
        }
        else if (!started)
            GetComponentInChildren<UpperBodyPhysics>().SetAnimationPlay(false);

        if (init)
        {
            foreach (MeshRenderer mr in root.GetComponentsInChildren<MeshRenderer>())
            {
                // The Weapon layer stays visible, so the held sword shows while the body is
                // hidden.
                if (mr.gameObject.layer != LayerMask.NameToLayer("Weapon"))
                    mr.enabled = false;
            }
            body.enabled = false;
            GetComponentInChildren<UpperBodyPhysics>().StartNewAnimation(UpperBodyPhysics.START_ANIM);
        }

        init = false;
    }

    public override void OnBeingDead(RagdollScript being, int swipeType, string name)
    {
        // An upward swipe tosses the head of a dying enemy, except ragdolls carrying
        // VoidChosenRagdollScript.
        if (swipeType == UpperBodyPhysics.SWIPEUP && being && !being.gameObject.GetComponent<VoidChosenRagdollScript>())
        {
            // Non-kinematic bodies under the torso get their velocities zeroed. Those with
            // colliders move to NoWeapon. Only the head is pushed: by the toss force plus up to
            // ±500 random per axis, or else by a fixed force.
            being.headForce = Vector3.zero;
            being.headTorque = Vector3.zero;
            RagdollTossHurtEnemyScript toss = being.GetComponent<RagdollTossHurtEnemyScript>();
            foreach (Rigidbody rb in being.torso.gameObject.GetComponentsInChildren<Rigidbody>())
            {
                if (rb.isKinematic)
                    continue;
                if (rb.collider)
                    rb.gameObject.layer = LayerMask.NameToLayer("NoWeapon");
                if (rb.name == "head")
                {
                    if (toss)
                        rb.AddForce(toss.force + 1000f * new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f));
                    else
                        rb.AddForce(new Vector3(8000f, 4000f, -3000f));
                }
                // AddForce is applied on the next physics step, so zeroing velocity here does not
                // cancel the head's push.
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
        }
    }
}
