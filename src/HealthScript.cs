/*
 * Tracks a character's health and turns sword contacts, bleeding and burning into damage, hit
 * effects and finally death. Trigger contacts feed Hit once per sword swipe. Hit lowers health,
 * updates a health bar, strips armor pieces, plays sounds and particles, and calls Kill when
 * health reaches zero. Kill either swaps the living character for a spawned ragdoll posed like it
 * or lets its own child rigidbodies fall, then informs registered death listeners. Update drives
 * the time-based parts: bleed ticks, burn effects, skin transparency, regeneration and hit-effect
 * cleanup, and Hit ignores all damage until Update has run once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HealthScript : MonoBehaviour {

    /// <summary>
    /// Full-health reference for every ratio here; Start takes it from health and ResetMaxHealth
    /// replaces it.
    /// </summary>
    private float maxHealth;
    public int enemyType;
    public float health;

    public bool player;

    public float ragdollWhenHit;

    public bool voidChosen;

    public Vector3 deathForceOnHead;
    public Vector3 deathTorqueOnHead;

    public GameObject[] gashPieces;
    public Rigidbody[] armorPieces;
    /// <summary>
    /// Health fraction below which hits strip armor and start the hurt reaction; zero makes every
    /// hit do so.
    /// </summary>
    public float hitToRagdoll;

    public AudioClip burningClip;

    public ParticleSystem burning;

    public MeshRenderer[] hitScreenEffect;

    public bool setTransparentSkin;
    public SpriteText optionalHealthText;
    public HealthBarScript healthBar;
    public AudioClip hitClip;

    public AudioClip armorHitSound;

    public SkinnedMeshRenderer skin;
    public Renderer[] transparentSkin;

	public ShieldScript shield;

    private bool dead;
    private bool dissipated;
    private Vector3 deadDirection;

    /// <summary>
    /// Time.time until which regeneration is paused; each damaging hit moves it to now plus
    /// stunTime.
    /// </summary>
    private float stunUntil;
    public float regenPerSecond;
    public float stunTime;

    public GameObject onDeath;

	public bool onlyHurtOnSwipeUp;

    /// <summary>
    /// Notified in Kill; Start adds the player's PlayerScript for every non-player character.
    /// </summary>
    private List<DeathListener> alertOnDeath = new List<DeathListener>();


    public GameObject hurtEmitter;
    private float emitUntil;


    /// <summary>
    /// Index of the next armor piece RemoveArmorPiece will strip; it only grows.
    /// </summary>
    private int armorPiece;

    private GameObject ply;
    private SwordFollowerScript sword;
    private MovementScript movement;
    public UpperBodyPhysics ubp;

    /// <summary>
    /// Maps each sword holder to the swipe ID that last reached this body, so one swipe deals
    /// damage once; -1 means the last contact did not count.
    /// </summary>
    private Hashtable lastHurtSwipe = new Hashtable();

    private float lastRealHitTime = float.NegativeInfinity;
    private float lastHitTime = float.NegativeInfinity;

    /// <summary>
    /// Sword whose audio is stopped when this body plays its own sounds; Update looks it up lazily.
    /// </summary>
    private SwordFollowerScript plySword;

    /// <summary>
    /// True until the enemy bar has been claimed, which happens once, when this character first
    /// nears the player.
    /// </summary>
    private bool started = true;
    private HealthBarScript enemyBar;

    private float emitBurnUntil = float.NegativeInfinity;

    private float bleedPerSecond;
    private float bleedTimeLeft;

    /// <summary>
    /// Becomes true at the end of the first Update; Hit returns null before that.
    /// </summary>
    private bool setup = false;

    private bool setHurtEmitter = false;

    private bool doBleed = true;

    private PerformanceOptions performance;

    /// <summary>
    /// Set by CancelOutro; it stops hits from updating the own health bar and stops the player's
    /// outro and time slowdown on death.
    /// </summary>
    private bool cancelOutro;

	// Use this for initialization
	void Start () {
        GameObject gm = GameObject.FindGameObjectWithTag("GameManager");
        if (gm)
        {
            performance = gm.GetComponent<PerformanceOptions>();
        }

        // Inspector health is the full value; later ratios such as GetHealthPercentage divide by
        // it.
        maxHealth = health;

        SetHurtEmitter(hurtEmitter);

        // Without a death prefab the body's own child rigidbodies serve as the ragdoll, so they
        // stay inert here until Kill releases them; the root body is left alone.
        if (!onDeath)
        {
            foreach (Rigidbody rig in GetComponentsInChildren<Rigidbody>())
            {
                if (rig == rigidbody)
                {
                    continue;
                }
                rig.isKinematic = true;
                rig.detectCollisions = false;
            }
        }
		ply = GameObject.FindGameObjectWithTag("Player");
        if (!player && ply)
            AddDeathListener(ply.GetComponent<PlayerScript>());

        movement = GetComponent<MovementScript>();
        ubp = GetComponentInChildren<UpperBodyPhysics>();

        foreach (RagdollTossHurtEnemyScript ss in FindObjectsOfType(typeof(RagdollTossHurtEnemyScript)))
        {
            if (ss)
            {
                ss.AddToRagdoll(this);
            }
        }
	}

    public void CancelOutro()
    {
        cancelOutro = true;
    }

    /// <summary>
    /// Spawns a copy of the given particle prefab on the spine02 bone with emission off, and Update
    /// turns emission on while hurt. Nothing changes when hurt is null or the bone path is missing.
    /// </summary>
    public void SetHurtEmitter(GameObject hurt)
    {
        if (hurt)
        {
            Transform t = transform.Find("BaseRig/Armann_SKEL_group/origin/root/spine01/spine02");
            if (t)
            {
                // Only a copy this method made earlier is destroyed; on the first call the field
                // still holds the prefab passed in from the inspector.
                if (setHurtEmitter)
                {
                    Destroy(hurtEmitter);
                }
                setHurtEmitter = true;
                hurtEmitter = (GameObject)Instantiate(hurt);
                hurtEmitter.particleEmitter.emit = false;
                hurtEmitter.transform.position = t.position;
                hurtEmitter.transform.rotation = transform.rotation;
                hurtEmitter.transform.parent = t.transform;
            }
        }
    }

    public void AddDeathListener(DeathListener death)
    {
        alertOnDeath.Add(death);
    }

    private void SetAlpha(float alpha)
    {
    }

    void Update()
    {
        // While paused, the sound stops looping and every timer-driven step below, including
        // bleeding and regeneration, is skipped.
        if (TimeSlowManager.GetTimeSlowManager().IsPaused())
        {
            audio.loop = false;
            return;
        }
        // Hit sets emitBurnUntil one second ahead for swipeType -2; fire and its looping clip run
        // until then, and the clip is stopped only if it is still the burning clip.
        if (burning)
        {
            if (Time.time > emitBurnUntil)
            {
                audio.loop = false;
                if (audio.clip == burningClip)
                {
                    audio.Stop();
                }
                burning.Stop();
            }
            else if (!burning.isPlaying)
            {
                if (!audio.isPlaying)
                {
                    audio.clip = burningClip;
                    audio.loop = true;
                    audio.Play();
                }
                burning.Play();
            }
        }

        // While this body's audio plays, the tracked sword's own audio is kept silent.
        if (audio.isPlaying && plySword && plySword.sword && plySword.sword.audio)
        {
            plySword.sword.audio.Stop();
        }

        if (tag == "Player" && IsDead())
        {
            TimeSlowManager.GetTimeSlowManager().SetSpeed(0.05f);
        }

        if (!plySword && ply)
        {
            plySword = ply.GetComponentInChildren<SwordFollowerScript>();
        }

        // When no player sword was found, the sword of another HealthScript in the scene is used;
        // the last one enumerated wins.
        if (!plySword)
        {
            foreach (HealthScript sc in FindSceneObjectsOfType(typeof(HealthScript)))
            {
                if (sc && sc != GetComponent<HealthScript>())
                {
                    plySword = sc.GetComponentInChildren<SwordFollowerScript>();
                }
            }
        }

        // Reveals wounds as health drops: piece i shows once health is at most i times the sword
        // damage. With damage 10 and health 15, pieces 2 and up show and pieces 0 and 1 stay
        // hidden; piece 0 shows only at zero health.
        if (gashPieces.Length > 0 && plySword)
        {
            float damage = plySword.sword.damage;
            for (int i = 0; i < gashPieces.Length; i++)
            {
                gashPieces[i].SetActiveRecursively(health <= damage * i);
            }
        }

        // Hit switches screen hit effects on; they are switched off here once their animation has
        // finished.
        foreach (MeshRenderer ren in hitScreenEffect)
        {
            if (ren && !ren.animation.isPlaying)
            {
                ren.gameObject.SetActiveRecursively(false);
            }
        }
        // On death every effect animation jumps to its end, so the loop above hides them on the
        // next frame.
        if (IsDead())
        {
            foreach (MeshRenderer ren in hitScreenEffect)
            {
                if (ren)
                {
                    foreach (AnimationState st in ren.animation)
                    {
                        st.normalizedTime = 1f;
                    }
                }
            }
        }

        // Bleeding goes through Hit with swipeType -4, which skips the roll animation and hit
        // sounds but still stuns, updates the bar and can strip armor.
        if (bleedTimeLeft > 0f && doBleed)
        {
            float bleedForThisFrame = bleedPerSecond * Time.deltaTime;
            bleedTimeLeft -= Time.deltaTime;

            // Bleeding never kills: it stops when a tick would leave less than 0.4 health. At 5
            // per second and 0.02 s frames a tick is 0.1, so at 0.45 health bleeding stops instead
            // of dropping health to 0.35.
            if (health - bleedForThisFrame < 0.4)
            {
                bleedTimeLeft = 0f;
            }
            else
            {
                Hit(bleedForThisFrame, 0, -4, false, false);
            }
        }

        // Skin fades with lost health and dips for one second after each hit, because
        // healthAmtChange runs from -1 right after a hit up to 0. Alpha maps the sum into
        // 0.2..1.0; at half health, half a second after a hit, 0.5 - 0.5 gives 0.2.
        if (setTransparentSkin && skin)
        {
            for (int i = 0; i < transparentSkin.Length; i++)
            {
                Renderer ren = transparentSkin[i];
                float healthAmtChange = Mathf.Min(Time.time - lastHitTime - 1f, 0f);
                float alpha = Mathf.Clamp(health / maxHealth + healthAmtChange, 0f, 1f) * 0.8f + 0.2f;
                NighttimeSwapMaterial nighttimeSwap = ren.gameObject.GetComponent<NighttimeSwapMaterial>();
                // In the dark only the first renderer stays, switched to the night material with
                // its tint alpha set; the others are hidden.
                if (nighttimeSwap && nighttimeSwap.IsDark())
                {
                    if (i > 0)
                    {
                        ren.enabled = false;
                    }
                    else
                    {
                        ren.material = nighttimeSwap.nightMaterial;
                        Color tint = ren.material.GetColor("_TintColor");
                        tint.a = alpha;
                        // Below 20% health the alpha flickers by between -0.15 and +0.05.
                        if (health / maxHealth < 0.2)
                            tint.a += (Mathf.Sin(Time.time * 10f) - 0.5f) * 0.1f;
                        ren.material.SetColor("_TintColor", tint);
                    }
                }
                else if (alpha < 0.8f)
                {
                    // Below 0.8 alpha a transparent shader is needed; the name check avoids
                    // looking the shader up again every frame.
                    if (ren.material.shader.name != "Transparent/Diffuse")
                        ren.material.shader = Shader.Find("Transparent/Diffuse");
                    Color col = ren.material.color;
                    col.a = alpha;
                    if (health / maxHealth < 0.2)
                        col.a += (Mathf.Sin(Time.time * 10f) - 0.5f) * 0.1f;
                    ren.material.color = col;
                }
                else
                {
                    // Near full opacity the opaque bumped shader returns, and a custom player
                    // character gets the non-mobile one.
                    PlayerScript player = GetComponent<PlayerScript>();
                    if (player && player.customCharacter)
                    {
                        if (ren.material.shader.name != "Bumped Diffuse")
                            ren.material.shader = Shader.Find("Bumped Diffuse");
                    }
                    else if (ren.material.shader.name != "Mobile/Bumped Diffuse")
                        ren.material.shader = Shader.Find("Mobile/Bumped Diffuse");
                }
            }
        }

        // Once, when this non-player character is less than 10 units ahead of the player on x, or
        // anywhere behind, the player's enemy bar is set to this character's health and name.
        if (ply && started && tag != "Player")
        {
            if (transform.position.x - ply.transform.position.x < 10f)
            {
                if (!enemyBar)
                {
                    enemyBar = ply.GetComponent<HUDComponents>().enemyBar;
                }
                enemyBar.BreakPiece(1f, health / maxHealth);

                enemyBar.SetName(gameObject.name);

                started = false;
            }
        }

        // Particles flow for 0.4 s after a hit that sets emitUntil, and for as long as bleeding
        // lasts.
        if (hurtEmitter)
        {
            if (Time.time < emitUntil || bleedTimeLeft > 0f)
            {
                hurtEmitter.particleEmitter.emit = true;
            }
            else
            {
                hurtEmitter.particleEmitter.emit = false;
            }
        }

        // Regeneration runs only while alive and after the stun from the last hit has ended, and
        // it is capped at maxHealth.
        if (dead)
        {
        }
        else if (health < maxHealth && Time.time > stunUntil)
        {
            health = Mathf.Min(maxHealth, health + regenPerSecond * Time.deltaTime);
        }

        // Marks the first Update done, which lets Hit apply damage from now on.
        setup = true;
        
	}

    /// <summary>
    /// Turns bleeding off for good: Bleed calls are ignored and an active bleed stops ticking.
    /// </summary>
    public void DoNotBleed()
    {
        doBleed = false;
    }

    public void DisableCollider()
    {
        collider.isTrigger = true;
    }

    public bool IsDead()
    {
        return dead;
    }

	private void OnTriggerEnter(Collider other)
    {
		SwordFollowerScript sword = SwordDescription.GetSwordHolderFromCollider(other);

        // Contacts from this body's own sword are ignored.
        if (sword && sword.owner != gameObject)
        {
            // If this sword's current swipe ID is already recorded, the swipe has been handled and
            // is dropped.
            if (!lastHurtSwipe.ContainsKey(sword))
            {
                lastHurtSwipe.Add(sword, sword.GetSwipeID());
            }
            else
            {
                if ((int)lastHurtSwipe[sword] == sword.GetSwipeID())
                {
                    return;
                }
            }
            lastHurtSwipe[sword] = sword.GetSwipeID();


            SwordFollowerScript ownSword = this.sword;
            // A swipe this body's own sword has parried does nothing, and neither does a sword
            // that is not swiping; both reset the record to -1 at the end so the same ID can count
            // later.
            if (!ownSword || (ownSword && !ownSword.SwipeParried(sword.GetSwipeID())))
            {
                if (sword.IsSwiping())
                {
                    // The parried flag passed on is set while this body's sword defends; for a
                    // non-player with ubp it also needs ubp's animation time strictly between 0.2
                    // and 0.8.
                    bool parried = ownSword && ownSword.IsDefending();

                    if (!player && ubp)
                    {
                        float animTime = ubp.GetAnimationTime();
                        parried = parried && (animTime > 0.2f && animTime < 0.8f);
                    }
                    UpperBodyPhysics bRig = sword.bodyRig;
                    // With onlyHurtOnSwipeUp only an ascending slash from an attacker with a body
                    // rig is passed on, while an attacker without a rig always is. The swipe stays
                    // recorded either way, so it cannot hit again.
                    if (!(onlyHurtOnSwipeUp && sword.bodyRig && sword.bodyRig.GetAnimation() != (int)animationType.ASCENDING_SLASH))
                    {
                        sword.Hit(this, parried, bRig ? bRig.GetAnimation() : -1);
                    }
                    return;
                }
            }
            lastHurtSwipe[sword] = -1;
        }
    }


    private void OnTriggerStay(Collider other)
    {
            SwordFollowerScript otherSword = SwordDescription.GetSwordHolderFromCollider(other);
            // While an enemy sword stays inside, this body is pushed against the attacker; an
            // attacker velocity of 3 sets this velocity to -5.
            if (otherSword && otherSword.owner && otherSword.owner != gameObject)
            {
                if (movement && otherSword.owner && otherSword.owner.GetComponent<MovementScript>())
            {
                    movement.SetVelocity(-(otherSword.owner.GetComponent<MovementScript>().GetVelocity() + 2f));
            }
        }
    }

    /// <summary>
    /// Strips armor pieces in array order, one per call: each is detached, its rigidbodies become
    /// free physics bodies flung up and right, and it is destroyed after the performance object
    /// time or 5 s. A null slot is skipped but still counts, and false comes back once all are
    /// used, which ends Kill's loop.
    /// </summary>
    private bool RemoveArmorPiece()
    {
        if (armorPiece < armorPieces.Length)
        {
            if (armorPieces[armorPiece])
            {
                armorPieces[armorPiece].transform.parent = null;
                foreach (Rigidbody rig in armorPieces[armorPiece].GetComponentsInChildren<Rigidbody>())
                {
                    rig.collider.enabled = true;
                    rig.isKinematic = false;
                    rig.detectCollisions = true;
                    // The force is scaled by mass so every piece gets the same acceleration.
                    rig.AddForce(new Vector3(200f, 100f, 0f) * rig.mass);
                }
                Destroy(armorPieces[armorPiece].gameObject, performance ? performance.objectTime : 5f);
            }
            armorPiece++;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Heals up to maxHealth and animates the bar from the old fraction to the new one; without its
    /// own bar, the player's enemy bar is used.
    /// </summary>
    public void AddHealth(float amount)
    {
        float before = health / maxHealth;
        health = Mathf.Min(health + amount, maxHealth);
        if (healthBar)
        {
            healthBar.BreakPiece(before, Mathf.Max(0f, health / maxHealth));
        }
        else
        {
            HealthBarScript bar = GameObject.FindGameObjectWithTag("Player").GetComponent<HUDComponents>().enemyBar;
            bar.BreakPiece(before, Mathf.Max(0f, health / maxHealth));
        }
    }
    /// <summary>
    /// The shorter Hit overloads default slideBack, checkSpeed and bleed to true.
    /// </summary>
    public RagdollScript Hit(float strength, int enemType, int swipeType)
    {
        return Hit(strength, enemType, swipeType, true, true, true);
    }
    public RagdollScript Hit(float strength, int enemType, int swipeType, bool slideBack)
    {
        return Hit(strength, enemType, swipeType, slideBack, true, true);
    }

    public float GetLastHitTime() { return lastHitTime; }
    /// <summary>
    /// Replaces any running bleed instead of adding to it; Update then deals perSecond damage each
    /// second for bleedTime seconds.
    /// </summary>
    public void Bleed(float perSecond, float bleedTime)
    {
        if (doBleed)
        {
            bleedPerSecond = perSecond;
            bleedTimeLeft = bleedTime;
        }
    }

    public RagdollScript Hit(float strength, int enemType, int swipeType, bool slideBack, bool checkSpeed)
    {
        return Hit(strength, enemType, swipeType, slideBack, checkSpeed, true);
    }

    /// <summary>
    /// Applies one hit and returns the ragdoll when this hit or an earlier one has killed the
    /// character, otherwise null. swipeType -2 marks burning and -4 a bleed tick, and only values
    /// above -2 allow hit sounds.
    /// </summary>
    public RagdollScript Hit(float strength, int enemType, int swipeType, bool slideBack, bool checkSpeed, bool bleed)
    {
        if (!setup)
            return null;
        
        if (swipeType == -2)
        {
            emitBurnUntil = Time.time + 1f;
        }
        foreach (MeshRenderer ren in hitScreenEffect)
        {
            if (ren)
            {
                ren.gameObject.SetActiveRecursively(true);
                // The camera shakes only when this body is not pad-controlled.
                if (Camera.mainCamera.GetComponent<CameraShake>() && !GetComponent<PlayerControlledEnemy>())
                {
                    Camera.mainCamera.GetComponent<CameraShake>().Shake(0.5f, 0.3f);
                }
                ren.animation.Play();
            }
        }

        // A voidChosen character hit twice within 2 s fights defensively for the next 3 s.
        if (voidChosen && Time.time - lastHitTime < 2f)
        {
            GetComponent<AutomatedSwipeScript>().FightDefensivelyUntil(Time.time + 3f);
        }
 
        lastHitTime = Time.time;
        lastRealHitTime = Time.realtimeSinceStartup;

        // An intact shield absorbs the whole hit before any other check, including death, so
        // health, stun and bar stay untouched.
        if (shield && !shield.IsBroken())
        {
            if (swipeType > -2)
            {

                audio.pitch = UnityEngine.Random.value * 0.5f + 0.5f;
                audio.clip = armorHitSound;
                audio.Play();
            }
            if (plySword && plySword.sword && plySword.sword.audio)
            {
                plySword.sword.audio.Stop();
            }
            shield.Hit(strength, slideBack);
            return null;
        }

        // Hits on a dead character return the ragdoll Kill already spawned, since onDeath then
        // holds the spawned copy.
        if (dead)
        {
            if (!onDeath)
            {
                return null;
            }
            return onDeath.GetComponent<RagdollScript>();
        }

        if (sword == null)
        {
            sword = GetComponentInChildren<SwordFollowerScript>();
        }

        if (gameObject.tag == "Player")
        {
            PlayerStats.GetPlayerStats().RegisterHurt(enemType, sword.GetSwipeID());
        }
        else if (PlayerStats.GetPlayerStats())
        {
            PlayerStats.GetPlayerStats().RegisterHit(enemyType, sword ? sword.GetSwipeID() : -1, swipeType);
        }
        if (movement)
        {
            movement.SetVelocity(slideBack ? -5f : 0);
        }

        // A sword holder without a sword makes any hit fatal.
        if (sword && sword.sword == null)
        {
            health = 0;
        }

        stunUntil = Time.time + stunTime;

        float before = health / maxHealth;
        health -= strength;
        
        if (healthBar)
        {
            if (!cancelOutro)
            {
                healthBar.BreakPiece(before, Mathf.Max(0f, health / maxHealth));
            }
        }
        else if (ply)
        {
            HealthBarScript bar = ply.GetComponent<HUDComponents>().enemyBar;
            bar.BreakPiece(before, Mathf.Max(0f, health / maxHealth));
        }

        bool removedArmorPiece = false;
        // Armor and hurt reactions start once health is below the hitToRagdoll fraction, or on
        // every hit when it is zero. With hitToRagdoll 0.5 and health 40 of 100, 0.4 is below 0.5,
        // so armor is stripped.
        if (hitToRagdoll == 0 || GetHealthPercentage() < hitToRagdoll)
        {
            removedArmorPiece = RemoveArmorPiece();

            // Blood particles are held back while armor is still coming off, except for
            // pad-controlled bodies.
            if (!removedArmorPiece || GetComponent<PlayerControlledEnemy>())
            {
                if (bleed)
                {
                    emitUntil = Time.time + 0.4f;
                }
            }
            if (ubp)
            {
                // Bleed ticks (-4), hits with bleed off, and voidChosen hits with swipeType below
                // -1 do not start the roll animation.
                if (!(voidChosen && swipeType < -1) && swipeType != -4 && bleed)
                {
                    ubp.StartNewAnimation((int)animationType.CHARACTER_ROLL, ragdollWhenHit, checkSpeed);
                }
            }
        }
        if (audio && audio.enabled && hitClip && swipeType > -2)
        {
            // Armor hits use the armor clip at pitch 0.5..1.0; flesh hits use hitClip at 0.5..1.5.
            if (removedArmorPiece)
            {
                audio.pitch = UnityEngine.Random.value * 0.5f + 0.5f;
                audio.clip = armorHitSound;
            }
            else
            {

                audio.pitch = UnityEngine.Random.value + 0.5f;
                audio.clip = hitClip;
            }
            if (plySword && plySword.sword && plySword.sword.audio)
            {
                plySword.sword.audio.Stop();
            }
            audio.loop = false;
            audio.Play();
        }

        // When hitToRagdoll is set, blood shows for 0.4 s even while armor remains.
        if (hitToRagdoll != 0f && bleed)
        {
            emitUntil = Time.time + 0.4f;
        }

        if (health <= 0)
        {
            return Kill(swipeType);
        }
        else if (health > 15f)
        {
            SetAlpha(health / maxHealth / 2f + 0.5f);
        }
        return null;
    }

    public void ResetMaxHealth()
    {
        ResetMaxHealth(false);
    }

    /// <summary>
    /// Makes current health the new full value and resets the bar to full under this object's name;
    /// health 250 makes maxHealth 250 and the bar shows 1.0.
    /// </summary>
    public void ResetMaxHealth(bool showHealthText)
    {
        maxHealth = health;
        HealthBarScript bar = null;
        if (healthBar)
        {
            bar = healthBar;
        }
        else
        {
            bar = GameObject.FindGameObjectWithTag("Player").GetComponent<HUDComponents>().enemyBar;
        }
        bar.showHealthText = showHealthText;
        bar.BreakPiece(1f, health / maxHealth);
        bar.SetName(gameObject.name);
        bar.SetMaxHealthValue(maxHealth);
    }

    /// <summary>
    /// Returns a fraction, not a percent: 30 of 120 gives 0.25.
    /// </summary>
    public float GetHealthPercentage()
    {
        return health / maxHealth;
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    private RagdollScript Kill(int swipeType)
    {
        if (dead)
        {
            if (!onDeath)
            {
                return null;
            }
            return onDeath.GetComponent<RagdollScript>();
        }

        Destroy(GetComponent<MovementScript>());
        Destroy(GetComponent<DropToGround>());

        if (hurtEmitter)
        {
            Destroy(hurtEmitter);
        }

        dead = true;

        // Children marked ReleaseOnKill are unparented so they survive when this object is
        // destroyed below.
        foreach (ReleaseOnKill release in GetComponentsInChildren<ReleaseOnKill>())
        {
            release.gameObject.transform.parent = null;
        }

        if (GameObject.FindGameObjectWithTag("Player"))
        {
            HealthBarScript bar = GameObject.FindGameObjectWithTag("Player").GetComponent<HUDComponents>().enemyBar;
            bar.BreakPiece(0f, 0f);
        }

        // Strips every remaining armor piece.
        while (RemoveArmorPiece())
        {
        }

        // The player keeps its object and loses its controls; unless CancelOutro was called, the
        // outro starts and time slows to 0.01.
        if (player)
        {
            Destroy(GetComponent<MovementScript>());
            Destroy(GetComponent<SwipeControlScript>());
            if (!cancelOutro)
            {
				GetComponent<PlayerScript>().BringInOutro(false);
                TimeSlowManager.GetTimeSlowManager().SetSpeed(0.01f);
				collider.enabled = false;
            }
        }
        else if (GetComponent<PlayerControlledEnemy>())
        {
            // A fallen pad fighter ends the versus round: the other of the two controllers wins.
            OutroScript outro = FindObjectOfType(typeof(OutroScript)) as OutroScript;
            outro.BringIn(false, GetComponent<PlayerControlledEnemy>().controllerNumber - 3, UnityEngine.Random.Range(0, outro.versusMagazines.Length), 0);
        }

        if (onDeath)
        {
            // The prefab reference is replaced by the spawned copy, so later Hit and Kill calls
            // return this instance's RagdollScript.
            onDeath = (GameObject)Instantiate(onDeath);

            onDeath.transform.position = transform.position;
            onDeath.transform.rotation = transform.rotation;

            // A dying wielder of a power sword removes every Power object in the scene.
            if (sword && sword.sword && sword.sword.power)
            {
                foreach (Power p in FindObjectsOfType(typeof(Power)))
                {
                    Destroy(p.gameObject);
                }
            }
            if (sword)
            {
                sword.DetachFromOwner();
            }
            if (!player)
            {
                // Enemies pass their skin texture to the ragdoll's first mesh named polySurface1.
                foreach (SkinnedMeshRenderer rend in onDeath.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    if (rend.name == "polySurface1")
                    {
                        rend.renderer.material.mainTexture = skin.material.mainTexture;
                        break;
                    }
                }
            }

            RagdollScript spawnedRagdoll = onDeath.GetComponent<RagdollScript>();

            spawnedRagdoll.headForce = deathForceOnHead * UnityEngine.Random.value;
            spawnedRagdoll.deathSound = hitClip;
            spawnedRagdoll.hurtEmitter = hurtEmitter;
            GameObject ply = GameObject.FindGameObjectWithTag("Player");
            // The ragdoll vanishes at once when the player's sword has killDisappearImmediately,
            // unless this character is voidChosen; otherwise it lasts the performance ragdoll time
            // or 4 s.
            if (!voidChosen && ply && ply.GetComponentInChildren<SwordFollowerScript>() && ply.GetComponentInChildren<SwordFollowerScript>().sword.killDisappearImmediately)
                spawnedRagdoll.lifeTime = 0f;
            else
                spawnedRagdoll.lifeTime = performance ? performance.ragdollTime : 4f;

            CharacterSpeedTrails trails = GetComponentInChildren<CharacterSpeedTrails>();
            if (trails && trails.IsEnabled())
            {
                foreach (CharacterSpeedTrails ragdollTrails in spawnedRagdoll.torso.GetComponentsInChildren<CharacterSpeedTrails>())
                {
                    ragdollTrails.SetMaterial(trails.GetMaterial());
                }
            }

            foreach (Rigidbody rig in onDeath.GetComponentsInChildren<Rigidbody>())
            {
                // Mass grows with the cube of the x scale, as volume would: scale 2 gives 8 times
                // the mass.
                rig.mass *= Mathf.Pow(transform.localScale.x, 3);
            }

            // Sticky bombs move to the ragdoll so they are not destroyed with this object.
            foreach (StickyBombScript bomb in GetComponentsInChildren<StickyBombScript> ())
            {
                bomb.gameObject.transform.parent = onDeath.transform;

                bomb.AddedToRagdoll(spawnedRagdoll);
            }

            if (spawnedRagdoll.GetComponent<ChallengerScript>() && GetComponent<ChallengerScript>())
            {
                spawnedRagdoll.GetComponent<ChallengerScript>().SetChallengerInfo(GetComponent<ChallengerScript>().GetChallengerInfo(), false, true, false);
            }

            // Each bone under origin is matched by path under the ragdoll, and its local pose is
            // copied, so the ragdoll starts in the character's last pose.
            if (ubp)
            {
                GameObject dudeFolder = ubp.transform.Find("Armann_SKEL_group/origin").gameObject;

                foreach (Transform point in dudeFolder.transform.GetComponentsInChildren<Transform>())
                {
                    if (point.name == "origin")
                        continue;

                    string path = ubp.GetPathUpTo(point.transform, dudeFolder.transform);
                    Transform attached = spawnedRagdoll.torso.transform.parent.Find(path);

                    if (attached)
                    {
                        Rigidbody rigid = attached.rigidbody;
                        if (rigid)
                        {
                            rigid.transform.localPosition = point.transform.localPosition;
                            rigid.transform.localRotation = point.transform.localRotation;
                        }
                    }
                }

                // For the player only the object holding ubp is destroyed; enemies are destroyed
                // whole.
                if (player)
                {
                    Destroy(ubp.gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }

            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Without a death prefab, the rigidbodies Start made inert are released and pushed
            // right, and the body is removed after 3 s.
            foreach (Rigidbody rig in GetComponentsInChildren<Rigidbody>())
            {
                rig.isKinematic = false;
                rig.detectCollisions = true;
                rig.AddForce(Vector3.right * 300);
            }
            Destroy(gameObject, 3f);
        }

        // An enemy kill gives the player a minimum speed of 3 and records a kill. A fire buff on
        // this character's own sword adds 100 to the kill type and an extra fire buff adds 200, so
        // enemy type 4 with fireBuffed is recorded as 104.
        if (!player)
        {
            GameObject ply = GameObject.FindGameObjectWithTag("Player");
            if (ply && ply.GetComponent<MovementScript>())
            {
                ply.GetComponent<MovementScript>().SetVelocityMin(3f);
                plySword = ply.GetComponentInChildren<SwordFollowerScript>();


                int killType = enemyType;
                if (sword && sword.extraFireBuffed)
                    killType += 200;
                else if (sword && sword.fireBuffed)
                    killType += 100;
                PlayerStats.GetPlayerStats().RegisterKill(killType, plySword.GetSwipeID());
            }
        }
        // Listeners get null as the ragdoll when there is no death prefab.
        RagdollScript ragdoll = onDeath ? onDeath.GetComponent<RagdollScript>() : null;
        foreach (DeathListener listen in alertOnDeath)
        {
            listen.OnBeingDead(ragdoll, swipeType, gameObject.name);
        }

        return ragdoll;
    }
}
