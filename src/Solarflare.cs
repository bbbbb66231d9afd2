/*
 * Boosts the owner's sword for 5 seconds. During that time, Update turns on the flare child's
 * particles and light, sets sword damage to 30, makes kills vanish at once, and plays the kill
 * sound whenever the strike-hit count changes. Afterwards it restores the damage read in Start and
 * turns the flare off each frame until the 10-second clone is destroyed. UsePower only clones this
 * object and assigns the owner, which Start reads.
 */
using UnityEngine;

public class Solarflare : Power
{
    private float slowMoUntil;
    private UpperBodyPhysics own;
    private float endAt;
    private float origDamage;

    public AudioClip killSound;

    private int lastHits;

    // Use this for initialization
    void Start()
    {
        endAt = Time.time + 5;
        // Read before Update first overrides damage, so the value restored later is the pre-boost
        // one.
        origDamage = own.swordFollower.sword.damage;

        lastHits = PlayerStats.GetPlayerStats().GetNumStrikeHits();
    }

	void Update()
	{
        if (own && own.swordFollower)
        {
            GameObject flare = own.swordFollower.sword.mesh.transform.Find("SolarFlare_Root").gameObject;
            if (Time.time < endAt)
            {
                int currentHits = PlayerStats.GetPlayerStats().GetNumStrikeHits();
                if (lastHits != currentHits)
                {
                    lastHits = currentHits;
                    audio.PlayOneShot(killSound);
                }

                flare.GetComponentInChildren<ParticleSystem>().Play();
                flare.GetComponentInChildren<Light>().enabled = true;
                own.swordFollower.sword.damage = 30.0f;
                own.swordFollower.sword.killDisappearImmediately = true;
            }
            else
            {
                flare.GetComponentInChildren<ParticleSystem>().Stop();
                flare.GetComponentInChildren<Light>().enabled = false;
                own.swordFollower.sword.damage = origDamage;
                own.swordFollower.sword.killDisappearImmediately = false;
            }
        }
	}

    public override void UsePower(UpperBodyPhysics owner)
    {

        GameObject c = (GameObject)Instantiate(this.gameObject);
        Destroy(c, 10.0f);
        c.GetComponent<Solarflare>().own = owner;
    }
}
