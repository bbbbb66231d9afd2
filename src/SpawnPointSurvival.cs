/*
 * Plays a fixed list of waves through one spawner: SetWave copies a wave's entries and limits in
 * and resets the spawner. When the spawner is depleted, a break of timeBetweenWaves starts,
 * halfway through which the player gets up to healthPerWave back, and then the next wave begins.
 * After the last wave, SetWave leaves the spawner as it is.
 */
using UnityEngine;

public class SpawnPointSurvival : MonoBehaviour
{
    public SpawnPointScript spawner;

    public SpawnPointWave[] waves;

    public float timeBetweenWaves;
    public float healthPerWave;

    public XPBooster booster;

    public LevelProgress waveProgress;

    public SpriteText[] waveTextOptions;

    int currentWave;
    /// <summary>
    /// Infinity means no wave change is pending.
    /// </summary>
    float nextWaveAt = Mathf.Infinity;

    /// <summary>
    /// Starts true so no healing happens before the first wave ends.
    /// </summary>
    bool addedHealth = true;

    HealthScript mainPlayer;

    SurvivalTrailScript playerTrail;

    // Use this for initialization
    void Start()
    {
        SetWave(currentWave);
    }

    void SetWave(int wave)
    {
        waveProgress.SetProgress(0);
        if (wave < waves.Length)
        {
            foreach (SpriteText t in waveTextOptions)
            {
                if (t)
                {
                    t.Text = "Wave " + (wave + 1).ToString("n0");
                }
            }

            spawner.SetActive(true);

            spawner.toSpawn = waves[wave].toSpawn;
            spawner.fireBuffSpawn = waves[wave].fireBuff;
            spawner.maxSpawn = waves[wave].maxSpawn;
            spawner.maxTotalSpawn = waves[wave].maxTotalSpawn;
            // Reset after the new toSpawn is assigned, so the wave's own prefabs are copied.
            spawner.Reset();
        }
    }

    // Update is called once per frame
    void Update()
    {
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

        
        playerTrail.SetPercentage(booster.GetScoreMultipler() / 25);
        // Spawn fraction of the wave: 5 spawned of 20 shows 0.2.
        waveProgress.SetProgress((spawner.GetTotalSpawned() - 1.0f) / spawner.maxTotalSpawn);

        if (spawner.Depleted() && nextWaveAt == Mathf.Infinity &&currentWave < waves.Length)
        {
            addedHealth = false;
            nextWaveAt = Time.time + timeBetweenWaves;
        }

        if (!addedHealth && Time.time > nextWaveAt - timeBetweenWaves / 2)
        {
            addedHealth = true;
            // Healing is limited to the missing health: max 100, health 90 and healthPerWave 25
            // gives 10.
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
