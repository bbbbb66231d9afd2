/*
 * Counts down the equipped sword's power cooldown and fires the power on press. Update keeps a
 * button animation that matches the current sword and reports the remaining fraction to it. It
 * plays the ready effects once when the count reaches zero. PressButton works only after the
 * player has started. It restarts the countdown, records the use and tells the owner's
 * SelectStrikeScript.
 */
using UnityEngine;

public class PowerButton : MonoBehaviour
{
    public SwordFollowerScript powerSelect;
    private SwordDescription lastSword;
    public float timeToUse;
    public AudioClip powerReadySound;
    public AudioClip usePowerSound;
    public Animation powerStatus;
    public GameObject done;
    public PowerButtonAnimScript pbas;
    public ParticleSystem powerReadyParticle;

    private float pauseUntil = 0f;
    private bool ready = false;
    private GameObject player;

    public void Update()
    {
        if (!player)
            player = GameObject.FindGameObjectWithTag("Player");

        if (TimeSlowManager.GetTimeSlowManager().IsPaused())
            return;
        if (!powerSelect || !powerSelect.sword || !powerSelect.sword.power)
            return;

        SwordDescription sword = powerSelect.sword;
		PowerButtonAnimScript buttonAnim = powerSelect.sword.power.powerButtonAnim;
        // Rebuilds the animation whenever the sword changes, as a child at zero local offset.
        if (pbas == null || lastSword != sword)
        {
            lastSword = sword;
            if (pbas != null)
                Destroy(pbas.gameObject);
            pbas = (PowerButtonAnimScript)Instantiate(buttonAnim);
            pbas.transform.parent = transform;
            pbas.transform.localPosition = Vector3.zero;
            pbas.transform.localRotation = Quaternion.identity;
            pbas.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Remaining share, clamped at 0: 5 s left of a 20 s cooldown gives 0.25. It is taken
        // before this frame's decrement, so readiness shows one frame late.
        float percentOfPowerDone = timeToUse / powerSelect.sword.power.coolDown;
        if (percentOfPowerDone < 0f)
            percentOfPowerDone = 0f;

        if (pbas)
            pbas.SetCoolDownPercentage(percentOfPowerDone);
        
        // DelayFillUp holds the countdown here, while the display above keeps updating.
        if (Time.time < pauseUntil)
            return;

        if (!player.GetComponent<PlayerScript>().Started())
            return;

        timeToUse -= Time.deltaTime;

        // ready limits the ready effects to one play per cooldown; any non-zero remainder clears
        // it.
        if (percentOfPowerDone == 0f && !ready)
        {
            audio.PlayOneShot(powerReadySound);
            ready = true;
            powerReadyParticle.Play();
            GameObject.Instantiate(done, transform.position, transform.rotation);
            powerStatus.animation.Play("powerreadygrow");
        }
        else if (percentOfPowerDone != 0f)
        {
            powerReadyParticle.Stop();
            ready = false;
        }
    }

    public void DelayFillUp(float time)
    {
        pauseUntil = Time.time + time;
    }

    public bool PowerReady()
    {
        return timeToUse <= 0f;
    }

    public void PressButton()
    {
        if (!player)
            player = GameObject.FindGameObjectWithTag("Player");

        if (!player.GetComponent<PlayerScript>().Started())
            return;

        // Fires only when unpaused, the countdown has reached zero and a sword with a power is
        // set.
        if (!TimeSlowManager.GetTimeSlowManager().IsPaused() && timeToUse <= 0f && powerSelect && powerSelect.sword && powerSelect.sword.power)
        {
            audio.PlayOneShot(usePowerSound);
            player.GetComponent<PlayerStats>().RegisterPowerUse();
            timeToUse = powerSelect.sword.power.coolDown;
			powerStatus.animation.Play("powerusedshrink");
            powerSelect.UsePower();

            if (powerSelect.owner)
            {
                SelectStrikeScript selectStrike = powerSelect.owner.GetComponent<SelectStrikeScript>();
                if (selectStrike)
                    selectStrike.PressedPowerButton();
            }
        }
    }
}
