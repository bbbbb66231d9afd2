/*
 * Spawns copies of weighted SpawnInfo entries on each physics step, keeps a list of the live ones,
 * and reports when it has run out. Reset clones every entry's prefab into an inactive template,
 * and Spawn instantiates from those templates. FixedUpdate runs a chain of guards before it
 * chooses anything: active state, a started player, a started game, depletion, inactive distance,
 * live count, a one-second gap, 20-unit spacing and suppression. A spawn queued by SetNextSpawn or
 * set off by distance comes before the weighted random pick. Other scripts drive it through
 * SetActive, Suppress, SuppressAfter, Continue, SetLevel and Depleted, and Update shows the
 * remaining count on a tagged SpriteText.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPointScript : PathMover
{
    /// <summary>
    /// Limit on live spawns at one time; FixedUpdate stops spawning while spawned.Count is at or
    /// above it.
    /// </summary>
    public int maxSpawn;
    /// <summary>
    /// Lifetime limit used by Depleted and by the remaining-count label; zero or less means
    /// Depleted never ends the point by count.
    /// </summary>
    public int maxTotalSpawn;
    /// <summary>
    /// While the player is closer than this to the point, no new spawn starts.
    /// </summary>
    public float inactiveDist;
    /// <summary>
    /// These three arrays are applied once, on the first FixedUpdate in which the player has
    /// started and this point is not active, whether it ran out or was never switched on.
    /// </summary>
    public ParticleSystem[] playOnDeplete;
    public GameObject[] activateOnDeplete;
    public GameObject[] deactivateOnDeplete;
    /// <summary>
    /// Text split on newlines into name lists, used only when Spawn is asked for a unique name.
    /// </summary>
    public TextAsset firstNames;
    public TextAsset secondNames;

    /// <summary>
    /// Reset replaces each entry's prefab with an inactive instantiated template, so these entries
    /// are changed in place.
    /// </summary>
    public SpawnInfo[] toSpawn;
    public string replacedName;
    public string prefix;
    /// <summary>
    /// Raised by FixedUpdate after each Spawn call, not inside Spawn.
    /// </summary>
    int totalSpawned;

    /// <summary>
    /// A queued spawn fires once Time.time passes this; SetNextSpawn sets -1 so it is due at once,
    /// but each step blocked by the live count or the one-second gap moves it a second ahead.
    /// </summary>
    float nextSpawnAtTime;

    /// <summary>
    /// Live spawned objects; destroyed entries stay in the list until FixedUpdate prunes them.
    /// </summary>
    List<GameObject> spawned;

    /// <summary>
    /// When unset, FixedUpdate looks it up by the "Player" tag, then falls back to the first live
    /// object of a playerSpawn point.
    /// </summary>
    public GameObject player;
    public GameObject defaultStart;
    Object[] spawnPoints;

    /// <summary>
    /// While false, FixedUpdate does nothing past the one-time deplete effects; it is set false
    /// once Depleted returns true.
    /// </summary>
    public bool active;
    /// <summary>
    /// When true, objects appear at this point instead of behind the player.
    /// </summary>
    public bool spawnAt;
    /// <summary>
    /// Turns off both the player-outside check in Depleted and the pull-back of spawns that pass x
    /// + 1.
    /// </summary>
    public bool dontStop;

    /// <summary>
    /// Negative infinity keeps the one-second gap from holding back the first spawn.
    /// </summary>
    float lastSpawn = float.NegativeInfinity;
    /// <summary>
    /// Time at which a distance-triggered spawn fires; -1 means none is pending.
    /// </summary>
    float spawnByDistanceAt = -1;

    public bool fireBuffSpawn;
    public bool extraFireBuffSpawn;

    /// <summary>
    /// Values above zero are copied to PlayerControlledEnemy; 1 picks the "TroopsRemaining" label
    /// and any other value picks "TroopsRemainingRight".
    /// </summary>
    public int controller = -1;

    float springPull = 1;

    public bool usePrefix;

    /// <summary>
    /// Other points whose first live object stands in as the player when none is tagged, and as the
    /// target handed to VoidChosenScript.
    /// </summary>
    public SpawnPointScript[] playerSpawn;
    /// <summary>
    /// Each active step these points are switched off and their live objects are killed and pushed
    /// back.
    /// </summary>
    public SpawnPointScript[] deactivateOnActivated;

    public bool drawRemaining;

    private SpawnInfo spawnByDistanceInfo;
    private SpawnInfo nextSpawn;
    /// <summary>
    /// Used by the next Spawn call only, which clears it.
    /// </summary>
    private ChallengerInfo nextSpawnChallengerInfo;
    /// <summary>
    /// Distance of the last distance spawn, rounded down to a multiple of that entry's spawnEvery.
    /// </summary>
    private float lastSpawnDist;

    /// <summary>
    /// Depleted returns false until FixedUpdate has got past all its start guards once.
    /// </summary>
    private bool didActivate;
    private bool didDeactivateOnDeplete;

    /// <summary>
    /// suppressed blocks queued and random spawns until Continue; suppressAfter turns into
    /// suppressed after the next queued spawn, or at once when none is queued.
    /// </summary>
    private bool suppressed;
    private bool suppressAfter;

    /// <summary>
    /// Each entry's weight grows by level times its increasePerLevel.
    /// </summary>
    private int level;

    private SpriteText troops;

    void Awake()
    {
        // Templates have to exist before the first Spawn, so Reset runs here.
        Reset();
    }
	
	public void SetLevel(int lev)
    {
        level = lev;
    }

    public int GetTotalSpawned()
    {
        return totalSpawned;
    }

	public void Reset () {
        spawned = new List<GameObject>();
        spawnByDistanceAt = -1;
        spawnPoints = FindObjectsOfType(typeof(SpawnPointScript));
        totalSpawned = 0;
        lastSpawn = float.NegativeInfinity;
        level = 0;

        didActivate = false;
        didDeactivateOnDeplete = false;

        // Templates are kept inactive so they don't act in the scene, and the old name is restored
        // so spawned names don't carry the "(Clone)" suffix that Instantiate adds. Calling Reset
        // again clones the current templates, so a new toSpawn array should be assigned first.
        foreach (SpawnInfo info in toSpawn)
        {
            string oldName = info.toSpawn.name;
            info.toSpawn = (GameObject)Instantiate(info.toSpawn);

            info.toSpawn.SetActive(false);
            info.toSpawn.name = oldName;

            // Each template needs a HealthScript; its onDeath object is instantiated once and left
            // inactive, and the reference is not kept.
            GameObject onDeathObject = ((GameObject)Instantiate(info.toSpawn.GetComponent<HealthScript>().onDeath));
            onDeathObject.SetActive(false);

            for (int i = 0; i < info.otherSpawnOptions.Length; i++)
            {
                // Null option slots are skipped and left null.
                if (info.otherSpawnOptions[i])
                {
                    oldName = info.otherSpawnOptions[i].name;
                    info.otherSpawnOptions[i] = (GameObject)Instantiate(info.otherSpawnOptions[i]);

                    info.otherSpawnOptions[i].SetActive(false);

                    GameObject sharedInstOnDeath = ((GameObject)Instantiate(info.otherSpawnOptions[i].GetComponent<HealthScript>().onDeath));
                    sharedInstOnDeath.SetActive(false);
                    info.otherSpawnOptions[i].name = oldName;
                }
            }



        }

	}

    public void SetNextSpawn(SpawnInfo sp, ChallengerInfo chInfo)
    {
        // The one-argument overload clears the challenger info, so it has to run before chInfo is
        // stored.
        SetNextSpawn(sp);
        nextSpawnChallengerInfo = chInfo;
    }

    public void SetNextSpawn(SpawnInfo sp)
    {
        nextSpawnAtTime = -1;
        nextSpawn = sp;
        nextSpawnChallengerInfo = null;
    }

    public void SetActive(bool on)
    {
        active = on;
    }

    public void Suppress()
    {
        suppressed = true;
    }

    public void SuppressAfter()
    {
        suppressAfter = true;
    }

    public void Continue()
    {
        suppressed = false;
    }

    public bool Depleted()
    {
        // Until the point has activated, or while there is no player, it never counts as depleted.
        if (!didActivate)
            return false;

        if (!player)
            return false;

        if (!dontStop)
        {
            // Unless dontStop is set, a player on the positive side along
            // InverseTransformDirection(Vector3.forward) with no live spawns ends the point early.
            if (Vector3.Dot(player.transform.position - transform.position, transform.InverseTransformDirection(Vector3.forward)) > 0) // player is "outside" you
            {
                if (spawned.Count == 0)
                    return true;
            }
        }

        // Otherwise the lifetime cap has to be reached and every spawn gone; with maxTotalSpawn
        // 10, totalSpawned 10 and one object left alive, this stays false until that object is
        // destroyed and pruned.
        return maxTotalSpawn > 0 && totalSpawned >= maxTotalSpawn && spawned.Count == 0;
    }

    public List<GameObject> GetSpawnedObjects()
    {
        // Callers get the same list this script edits, not a copy.
        return spawned;
    }

    void Spawn(SpawnInfo spawnItem, bool uniqueName)
    {
        lastSpawn = Time.time;
        GameObject spawn = spawnItem.toSpawn;
        if (spawnItem.otherSpawnOptions.Length > 0)
        {
            // Random.Range over ints excludes the upper bound, so -1 selects the main template;
            // with two options the values -1, 0 and 1 each come up a third of the time.
            int ind = Random.Range(-1, spawnItem.otherSpawnOptions.Length);
            if (ind > -1)
            {
                spawn = spawnItem.otherSpawnOptions[ind];
            }
        }

        GameObject spawnedObject = (GameObject)Instantiate(spawn);
        spawnedObject.SetActive(true);
        // This name can be replaced below by the challenger name, then by a random or replaced
        // name, in that order.
        spawnedObject.name = (usePrefix ? prefix + " " : string.Empty) + spawn.name;

        if (nextSpawnChallengerInfo != null)
        {
            if (spawnedObject.GetComponent<ChallengerScript>())
            {
                spawnedObject.GetComponent<ChallengerScript>().SetChallengerInfo(nextSpawnChallengerInfo);
            }
            // Challenger name is the three initials, the title for the level and " - LV " with the
            // level; the info is cleared so only one spawn gets it.
            spawnedObject.name = nextSpawnChallengerInfo.initial1 + "" + nextSpawnChallengerInfo.initial2 + "" + nextSpawnChallengerInfo.initial3
                + " " + ChallengerScript.GetTitle(nextSpawnChallengerInfo.level) + " - LV " + nextSpawnChallengerInfo.level + "";
            
            nextSpawnChallengerInfo = null;
        }

        MovementScript mover = spawnedObject.GetComponent<MovementScript>();

        PlayerControlledEnemy playerController = spawnedObject.GetComponent<PlayerControlledEnemy>();
        if (controller > 0 && playerController)
        {
            playerController.controllerNumber = controller;
        }

        Vector3 spawnLoc = Vector3.zero;

        // With no player but a defaultStart, that start is used; otherwise spawnAt picks this
        // point, or the spot 13 to 13.5 units from the player along its
        // InverseTransformDirection(Vector3.back).
        if (!player && defaultStart)
        {
            spawnLoc = defaultStart.transform.position;
        }
        else
        {
            spawnLoc = (spawnAt ? transform.position : player.transform.position + player.transform.InverseTransformDirection(Vector3.back) * (13 + Random.value * 0.5f));
        }

        // With a path, spawnLoc is ignored: the object starts at this point and is handed the path
        // from the current position, moving against it.
        if (GetPath())
        {
            spawnedObject.transform.position = transform.position;
            if (mover)
            {
                mover.SetPath(GetPath(), GetPosition());
                mover.rotationOffset = rotationOffset;
                mover.rotateOnPath = rotateOnPath;
                mover.againstPath = true;
            }
        }
        else
        {
            spawnedObject.transform.position = spawnLoc;
            spawnedObject.transform.rotation = transform.rotation;
        }
        if (mover)
        {
            mover.runUpToSpot = true;
        }

        spawned.Add(spawnedObject);
        // A unique name overrides both the prefix and the challenger name; a non-empty
        // replacedName does the same when no unique name is asked for.
        if (uniqueName)
        {
            string[] firstNameList = firstNames.text.Split('\n');
            string[] secondNameList = secondNames.text.Split('\n');
            spawnedObject.name = firstNameList[(int)(Random.value * firstNameList.Length)] + " " + secondNameList[(int)(Random.value * secondNameList.Length)];
        }
        else if (replacedName != string.Empty)
        {
            spawnedObject.name = replacedName;
        }

        if (spawnedObject && spawnedObject.GetComponentInChildren<SwordFollowerScript>())
        {
            // The point's fire-buff flags and the entry's forced flags are combined, so either one
            // turns the buff on.
            spawnedObject.GetComponentInChildren<SwordFollowerScript>().fireBuffed = fireBuffSpawn || spawnItem.forceFireBuffSpawn;
            spawnedObject.GetComponentInChildren<SwordFollowerScript>().extraFireBuffed = extraFireBuffSpawn || spawnItem.extraFireBuff;
        }

        VoidChosenScript voidChosen = spawnedObject.GetComponent<VoidChosenScript>();

        // A VoidChosenScript spawn is pointed at the first live object found among the playerSpawn
        // points, in array order.
        if (voidChosen && playerSpawn.Length > 0)
        {
            GameObject found = null;

            foreach (SpawnPointScript sp in playerSpawn)
            {
                if (found)
                    break;
                if (sp.GetSpawnedObjects().Count > 0)
                {
                    foreach (GameObject obj in sp.GetSpawnedObjects())
                    {
                        if (obj)
                        {
                            found = obj;
                            break;
                        }
                    }
                }
            }

            if (found)
            {
                voidChosen.SetPlayer(found);
            }
        }
    }
	
	void FixedUpdate () {
        // didDeactivateOnDeplete makes these effects run once per Reset.
        if (player && player.GetComponent<PlayerScript>() && player.GetComponent<PlayerScript>().Started() && !active && !didDeactivateOnDeplete)
        {
            didDeactivateOnDeplete = true;
            foreach (GameObject obj in deactivateOnDeplete)
            {
                obj.SetActive(false);
            }
            foreach (ParticleSystem sys in playOnDeplete)
            {
                sys.Play();
            }
            foreach (GameObject obj in activateOnDeplete)
            {
                obj.SetActiveRecursively(true);
            }
        }

        if (!active)
        {
            return;
        }

        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        if (playerSpawn.Length > 0)
        {
            // The tag lookup comes first; the playerSpawn points are only searched when it finds
            // nothing.
            if (!player)
            {
                foreach (SpawnPointScript sp in playerSpawn)
                {
                    if (player)
                        break;

                    if (sp.GetSpawnedObjects().Count > 0)
                    {
                        foreach (GameObject obj in sp.GetSpawnedObjects())
                        {
                            if (obj)
                            {
                                player = obj;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // A player that has not started holds back everything below, including didActivate.
        if (player && player.GetComponent<PlayerScript>() && !player.GetComponent<PlayerScript>().Started())
        {
            return;
        }
		


        if (!TimeSlowManager.GetTimeSlowManager().HasGameStarted())
        {
            return;
        }

        // This runs on every active step, not once, so anything these points still hold is killed
        // again each step.
        foreach (SpawnPointScript script in deactivateOnActivated)
        {
            script.SetActive(false);

            foreach (GameObject obj in script.GetSpawnedObjects())
            {
                if (obj && obj.GetComponent<HealthScript>())
                {
                    // Infinite damage is expected to return a ragdoll, whose torso is then pushed
                    // 80000 along InverseTransformDirection(Vector3.back).
                    RagdollScript ragdoll = obj.GetComponent<HealthScript>().Hit(Mathf.Infinity, 0, 0);

                    ragdoll.torso.AddForce(transform.InverseTransformDirection(Vector3.back) * 80000);


                }
            }

        }

        didActivate = true;
        // Checked before pruning, so destroyed entries still count here; the check after pruning
        // catches them.
        if (Depleted())
        {
            active = false;
            return;
        }

        if (player)
        {
            for (int i = 0; i < spawned.Count; i++)
            {
                GameObject obj = spawned[i];
                if (obj && !dontStop)
                {
                    // Spawns that pass x + 1 of this point are held and reset to it; each needs a
                    // MovementScript.
                    if (obj.transform.position.x > transform.position.x + 1)
                    {
                        obj.GetComponent<MovementScript>().SetMinVelocityForTime(0, 1);
                        obj.GetComponent<MovementScript>().ResetPosition(transform.position);
                    }
                }
            }
        }

        // Stepping i back after RemoveAt keeps the next entry from being skipped.
        for (int i = 0; i < spawned.Count; i++)
        {
            GameObject obj = spawned[i];
            if (!obj)
            {
                spawned.RemoveAt(i);
                i--;
            }
        }

        if (Depleted())
        {
            return;
        }

        if (player && Vector3.Distance(player.transform.position, transform.position) < inactiveDist)
        {

            return;
        }

        // Blocking here also pushes a queued spawn a second past this step.
        if (spawned.Count >= maxSpawn || Time.time - lastSpawn < 1)
        {
            nextSpawnAtTime = Time.time + 1;
            return;
        }

        // The newest spawn has to be 20 units from the point before another one starts.
        if (spawned.Count > 0 && Vector3.Distance(spawned[spawned.Count - 1].transform.position, transform.position) < 20)
        {

            return;
        }
        if (suppressed)
        {
            return;
        }

        // The switch to suppressed applies from the next step; this step still goes on to spawn.
        if (suppressAfter)
        {
            if (nextSpawn == null)
            {
                suppressAfter = false;
                suppressed = true;
            }
        }

        float sum = 0;

        bool thingBeingSpawnedWithDist = false;

        float totalDist = 0;
        if (PlayerStats.GetPlayerStats())
            totalDist = PlayerStats.GetPlayerStats().GetDistance();

        // A pending distance spawn blocks every other spawn until it fires, one second after it
        // was scheduled.
        if (spawnByDistanceAt > 0)
        {
            if (Time.time > spawnByDistanceAt)
            {
                spawnByDistanceAt = -1;
                Spawn(spawnByDistanceInfo, spawnByDistanceInfo.randomName);
                totalSpawned++;
            }
            return;
        }
        // A queued spawn comes before the weighted pick and ends this step whether or not it has
        // fired yet.
        if (nextSpawn != null)
        {
            if (Time.time > nextSpawnAtTime)
            {
                Spawn(nextSpawn, nextSpawn.randomName);
                nextSpawn = null;
                totalSpawned++;

                if (suppressAfter)
                {
                    suppressAfter = false;
                    suppressed = true;
                }
            }
            return;
        }

        // A distance entry fires when the player's distance crosses a new multiple of spawnEvery:
        // with spawnEvery 100, lastSpawnDist 200 and distance 315, 3 > 2, so lastSpawnDist becomes
        // 300 and a spawn is set for one second later. Only the first matching entry is taken, and
        // lastSpawnDist is shared by all entries.
        foreach (SpawnInfo info in toSpawn)
        {
            if (info.spawnByDistance)
            {

                int dividedPart = (int)(totalDist / info.spawnEvery);

                if (dividedPart > lastSpawnDist / info.spawnEvery)
                {
                    lastSpawnDist = dividedPart * info.spawnEvery;
                    spawnByDistanceInfo = info;
                    spawnByDistanceAt = Time.time + 1;
                    thingBeingSpawnedWithDist = true;
                    break;
                }
            }
        }
        foreach (SpawnInfo info in toSpawn)
        {
            // Weights below zero are clamped to zero.
            sum += Mathf.Max(info.relativeProbability + level * info.increasePerLevel, 0);
        }


        float rand = Random.value * sum;

        float current = 0;
        if (!thingBeingSpawnedWithDist)
        {
            foreach (SpawnInfo info in toSpawn)
            {
                float next = current + Mathf.Max(info.relativeProbability + level * info.increasePerLevel, 0);

                // Each entry owns the range [current, next): weights 3 and 1 give [0, 3) and [3,
                // 4). When every weight is zero, rand is 0 and nothing matches, so nothing spawns.
                if (rand >= current && rand < next)
                {
                    Spawn(info, info.randomName);
                    totalSpawned++;
                    break;
                }
                current = next;
            }
        }

    }

    void Update()
    {
        if (drawRemaining)
        {
            // Before the game starts the label is hidden, as long as drawRemaining is set.
            if (!TimeSlowManager.GetTimeSlowManager().HasGameStarted())
            {
                if (!troops)
                {
                    troops = GameObject.FindGameObjectWithTag("TroopsRemaining" + (controller == 1 ? "" : "Right")).GetComponent<SpriteText>();
                }
                foreach (Renderer r in troops.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = false;
                }
            }
        }
        if (!active && drawRemaining)
        {

            if (!troops)
            {
                troops = GameObject.FindGameObjectWithTag("TroopsRemaining" + (controller == 1 ? "" : "Right")).GetComponent<SpriteText>();
            }
            foreach (Renderer r in troops.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }
        }
        else if (active && !Depleted() && drawRemaining && GetSpawnedObjects().Count > 0 && GetSpawnedObjects()[0])
        {
            if (!troops)
            {
                troops = GameObject.FindGameObjectWithTag("TroopsRemaining" + (controller == 1 ? "" : "Right")).GetComponent<SpriteText>();
            }
            VoidChosenScript voidChosen = GetSpawnedObjects()[0].GetComponent<VoidChosenScript>();
            if (voidChosen)
            {
                foreach (Renderer r in troops.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = false;
            }
            }
            else
            {
                foreach (Renderer r in troops.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = true;
                }

                // With maxTotalSpawn 20 and totalSpawned 7 the label reads 13.
                troops.Text = "" + (maxTotalSpawn - totalSpawned);
            }
        }

    }
}
