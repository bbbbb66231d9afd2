/*
 * Adds a damage multiplier of 5 to the owner's sword for 5 seconds and attaches a flare emitter to
 * the sword for the same span. Update stops emission during the last second, and UsePower clones
 * this object for 10 seconds and hands it the sword that Start uses.
 */
using UnityEngine;

public class WeaponShatterScript : Power
{
	public GameObject flareEmitter;
	private float killAt;
	private SwordFollowerScript sword;

    // Use this for initialization
    void Start()
    {
		killAt = Time.time + 5;
		sword.sword.AddSwordDamageMultiplier(5, Time.time + 5);

		flareEmitter = (GameObject)Instantiate(flareEmitter);
		flareEmitter.transform.parent = sword.transform;
		flareEmitter.transform.localPosition = Vector3.zero;
		flareEmitter.transform.localRotation = Quaternion.identity;
		Destroy(flareEmitter, 5);

	}

	void Update()
	{
		if(flareEmitter)
		{
			if(Time.time > killAt - 1)
			{
				flareEmitter.particleEmitter.emit = false;
			}
		}
	}

    public override void UsePower(UpperBodyPhysics owner)
    {
        GameObject c = (GameObject)Instantiate(this.gameObject);
        Destroy(c, 10.0f);
        c.GetComponent<WeaponShatterScript>().sword = owner.swordFollower;
    }
}
