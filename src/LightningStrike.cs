/*
 * Runs an 18-second storm that follows the owner's parent and drops bolts on enemies near marked
 * spots. UsePower clones this object for 22 seconds and sets the owner, which Start needs to place
 * the clouds, seed five bolt timers 1 to 3 seconds out and light the sword. Each physics step
 * refreshes the HealthScript list while it holds fewer than two entries. A telegraph appears 0.2
 * seconds before each bolt at a random spot along the owner's x, and the bolt then hits non-player
 * characters within 2 units for 3 damage. After 18 seconds the sword light and vignette are
 * dismissed once.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningStrike : Power
{
	public GameObject stormclouds;
	public GameObject telegraph;
	private UpperBodyPhysics owner;

    public AudioClip lightningHitSound;

	public GameObject[] bolts;
	private UnityEngine.Vector3[] boltPos;
	private float min = 1.0f;
	private float max = 3.0f;
	private int numBolts = 5;
	private float[] timeToNextBolt;
	private UnityEngine.GameObject[] createdBolts;
	private UnityEngine.GameObject createdClouds;
	private List<Object> foundPlayers;
	private SwordFollowerScript sword;
	private bool dismissed;
	private float timeStart;

    private int lastNumHits;

    // Use this for initialization
    void Start()
    {
		createdClouds = (GameObject)Instantiate(stormclouds, owner.transform.parent.position, Quaternion.identity);
		Destroy(createdClouds, 20);

		timeToNextBolt = new float[numBolts];
		boltPos = new Vector3[numBolts];
		createdBolts = new GameObject[numBolts];

		for(int i =0; i < numBolts; ++i)
		{
			timeToNextBolt[i] = Time.time + Random.Range(min, max);
		}

		sword = owner.swordFollower;
		sword.swordPowerVignetteTop.BringIn();
		foundPlayers = new List<Object>();

		sword.sword.mesh.GetComponentInChildren<Light>().enabled = true;

		timeStart = Time.time;

        // Baseline for spotting new strike hits in FixedUpdate.
        lastNumHits = PlayerStats.GetPlayerStats().GetNumStrikeHits();
    }

    void ApplyPower()
    {
		
    }

    public override void UsePower(UpperBodyPhysics owner)
    {
        
        GameObject created = (GameObject)Instantiate(this.gameObject);
        Destroy(created, 22.0f);
        LightningStrike strike = created.GetComponent<LightningStrike>();
		strike.owner = owner;
        strike.ApplyPower();
    }
	
	void FixedUpdate ()
	{
		if(Time.time - timeStart < 18)
		{
			createdClouds.transform.position = owner.transform.parent.position;
			if(foundPlayers.Count < 2)
			{
				foundPlayers.Clear();
				foundPlayers.AddRange(Object.FindObjectsOfType(typeof(HealthScript)));
			}

            int currentHits = PlayerStats.GetPlayerStats().GetNumStrikeHits();
            if (currentHits != lastNumHits)
            {
                // Force a lightning strike
                int i = Random.Range(0, numBolts);
                // A change in the player's strike-hit count forces one random bolt to fire now;
                // negative infinity also tells the hit loop to move that bolt onto the first enemy
                // it checks.
                timeToNextBolt[i] = float.NegativeInfinity;
                lastNumHits = currentHits;
            }

			for(int i = 0; i < numBolts; ++i)
			{
				bool hit = false;

				if(Time.time >= timeToNextBolt[i])
				{
					for(int j = 0; j < foundPlayers.Count; ++j)
					{
						HealthScript hps = (HealthScript)foundPlayers[j];
						if(!hps)
						{
							// Removes destroyed entries and steps back so the next entry is not
							// skipped.
							foundPlayers.RemoveAt(j);
							j--;
							continue;
						}

						if(hps.name == "Player")
							continue;

						if(timeToNextBolt[i] == float.NegativeInfinity)
						{
							boltPos[i] = hps.transform.position;
							// -1 is still in the past, so the bolt fires this step, but later
							// enemies no longer move its position.
							timeToNextBolt[i] = -1;
						}
						
						if((hps.transform.position - boltPos[i]).magnitude < 2)
						{
							hit = true;
							hps.Hit(3.0f, 0, -1, false);

                            Camera.mainCamera.GetComponent<CameraShake>().Shake(0.2f, 0.5f);
						}
					}

					GameObject bolt = (GameObject)Instantiate(bolts[Random.Range(0, bolts.Length)], boltPos[i], Quaternion.identity);
					// Full volume when anything was hit, otherwise a random quieter strike.
					audio.PlayOneShot(lightningHitSound, hit ? 1.0f : Random.Range(0, 0.7f));
					Destroy(bolt, 0.25f);
					Destroy(createdBolts[i], 0.5f);
					timeToNextBolt[i] = Time.time + Random.Range(min, max);
				}
				else if((timeToNextBolt[i] - Time.time) < 0.2f && createdBolts[i] == null)
				{
					boltPos[i] = owner.transform.parent.position + Vector3.right * Random.Range(-1f, 14f);
					createdBolts[i] = (GameObject)Instantiate(telegraph, boltPos[i], Quaternion.identity);
				}
			}
		}
		else if(!dismissed)
		{
			sword.sword.mesh.GetComponentInChildren<Light>().enabled = false;
			sword.swordPowerVignetteTop.Dismiss();
			dismissed = true;
		}
	}
}
