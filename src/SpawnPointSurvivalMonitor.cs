/*
 * Runs endless waves on a spawner by counting its spawns: each wave allows numPerWave spawns and
 * raises the spawner's level so entry weights shift, while bosses are queued at normally spread
 * spawn counts. When a wave's count runs out, the spawner is suppressed; once nothing it spawned
 * is alive, a break starts, heals halfway through, and SetWave lets spawning go on. With
 * doChallenge, the score is capped at the next leaderboard challenge, and on reaching it every
 * non-player HealthScript is killed and a challenger carrying that challenge is queued.
 */
using UnityEngine;

public class SpawnPointSurvivalMonitor : MonoBehaviour
{
    public SpawnPointScript spawner;
    public float timeBetweenWaves;
    public float healthPerWave;

    public SpawnInfo boss;
    public SpawnInfo challenger;

    public int bossMean;
    public int bossSTD;
    int nextBoss;

    public XPBooster[] booster;

    public LevelProgress[] waveProgress;

    public SpriteText[] waveText;

    /// <summary>
    /// Boss number k is centred on k times bossMean spawns.
    /// </summary>
    int numBoss = 1;

    public int numPerWave;
    /// <summary>
    /// Lowered each frame by the spawns made since the last frame.
    /// </summary>
    int numToNextWave;

    int currentWave;
    float nextWaveAt = Mathf.Infinity;

    bool addedHealth = true;

    HealthScript mainPlayer;

    SurvivalTrailScript playerTrail;

    int lastCount;

    public bool doChallenge;
    public LeaderboardTracker gameCenterChallengesHolder;

    ChallengerInfo lastInfo;
    ChallengerInfo currentChallenge;
    // Use this for initialization
    void Start()
    {
        if(doChallenge && gameCenterChallengesHolder){
            if(Social.localUser.authenticated || Application.isEditor)
            {  gameCenterChallengesHolder.SetUpChallenges();} 
        }
        SetNextBoss();
        SetWave(currentWave);
    }

    /// <summary>
    /// Box-Muller gives a standard normal; scaled by std, it gives spread std around mean. If p is
    /// 0, Log gives infinity.
    /// </summary>
    public static float GetRandomNormal(float mean, float std)
    {
        float p = Random.value;
        float q = Random.value;

        float z0 = Mathf.Sqrt(-2.0f * Mathf.Log(p)) * Mathf.Cos(2.0f * Mathf.PI * q);

        return z0 * std + mean;
    }

    void SetWave(int wave)
    {
        numToNextWave = numPerWave;

        foreach (LevelProgress p in waveProgress)
        {
            if (p)
            {
                p.SetProgress(0);
            }
        }
        foreach (SpriteText t in waveText)
        {
            if (t)
            {
                t.Text = "Wave " + (wave + 1).ToString("n0");
            }
        }

        spawner.SetLevel(currentWave);
        spawner.Continue();

    }

    void SetNextBoss()
    {
        // With bossMean 30, bossSTD 5 and numBoss 2, the next boss comes near spawn 60.
        nextBoss = Mathf.RoundToInt(GetRandomNormal(numBoss * bossMean, bossSTD));
        numBoss++;
    }

    // Update is called once per frame
    void Update()
    {
        // While a break is pending the spawner is suppressed on every frame.
        if (nextWaveAt != Mathf.Infinity)
        {
            spawner.Suppress();
        }

        if (currentChallenge != null)
        {
            if (PlayerStats.GetPlayerStats().RemovedCap(currentChallenge))
            {
                gameCenterChallengesHolder.CompleteChallenge(currentChallenge);
            }
        }
        if (doChallenge && gameCenterChallengesHolder && gameCenterChallengesHolder.NextChallenge() != null)
        {
            ChallengerInfo next = gameCenterChallengesHolder.NextChallenge();
            // Reference comparison, so the score cap is set once per new challenge object.
            if (lastInfo != next)
            {
                lastInfo = next;
                PlayerStats.GetPlayerStats().CapScore(next);
            }

            bool revenantAlive = false;

            foreach (ChallengerScript scr in FindObjectsOfType(typeof(ChallengerScript)))
            {
                if (scr.isRevenantEnemy)
                {
                    revenantAlive = true;
                }
            }

            // No new challenger is queued while a revenant challenger is alive.
            if (!revenantAlive)
            {
                if (PlayerStats.GetPlayerStats().GetScore() >= next.score - 1)
                {
                    spawner.SetNextSpawn(challenger, next);
                    foreach (HealthScript health in FindObjectsOfType(typeof(HealthScript)))
                    {
                        if (!health.player)
                        {
                            health.Hit(Mathf.Infinity, -1, -1);
                        }
                    }
                    currentChallenge = next;
                }
            }
        }
        if (!playerTrail)
        {
            playerTrail = FindObjectOfType(typeof(SurvivalTrailScript)) as SurvivalTrailScript;
        }
        if (!TimeSlowManager.GetTimeSlowManager().HasGameStarted())
        {
            return;
        }

        if (!mainPlayer)
        {
            mainPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<HealthScript>();
        }


        foreach (XPBooster boost in booster)
        {
            if (boost)
            {
                playerTrail.SetPercentage(boost.GetScoreMultipler() / 25);
            }
        }

        foreach (LevelProgress p in waveProgress)
        {
            if (p)
            {
                // With numPerWave 10 and numToNextWave 4, progress is 1 - 5/10 = 0.5.
                p.SetProgress(Mathf.Clamp(1 - (numToNextWave + 1.0f) / numPerWave, 0, 1));
            }
        }

        int total = spawner.GetTotalSpawned();

        numToNextWave -= total - lastCount;
        lastCount = spawner.GetTotalSpawned();
        // The boss goes into the spawner's queue, which comes before its weighted pick.
        if (total >= nextBoss - 1)
        {
            SetNextBoss();
            spawner.SetNextSpawn(boss);
        }
        // At one spawn left, SuppressAfter lets the spawner make that last spawn and then stop.
        if (numToNextWave == 1)
        {
            spawner.SuppressAfter();
        }

        if (numToNextWave == 0 && spawner.GetSpawnedObjects().Count == 0)
        {
            spawner.Suppress();
            // Extra fire buff starts at wave index 13 with challenges or 18 without; plain fire
            // buff at 5 or 8. Nothing here clears these flags.
            if (currentWave >= (doChallenge ? 18 - 5 : 18))
            {
                spawner.extraFireBuffSpawn = true;
            }
            else if (currentWave >= (doChallenge ? 5 : 8))
            {
                spawner.fireBuffSpawn = true;
            }

            if (nextWaveAt == Mathf.Infinity)
            {
                addedHealth = false;
                nextWaveAt = Time.time + timeBetweenWaves;

                if (mainPlayer)
                {
                    mainPlayer.GetComponent<PlayerStats>().RegisterWaveComplete(currentWave + 2);
                }

            }
        }


        if (!addedHealth && Time.time > nextWaveAt - timeBetweenWaves / 2)
        {
            addedHealth = true;
            float added = Mathf.Min(mainPlayer.GetMaxHealth() - mainPlayer.health, healthPerWave);
            mainPlayer.AddHealth(added);
        }
        if (Time.time > nextWaveAt)
        {
            nextWaveAt = Mathf.Infinity;
            currentWave++;
            SetWave(currentWave);
        }
    }
}
