/*
 * Slides an icon along a bar to show level progress from 0 to 1, easing toward the latest value
 * given to SetProgress. The bar's parent stays hidden until a progress is set, and is hidden again
 * whenever the player is dead.
 */
using UnityEngine;

public class LevelProgress : MonoBehaviour {

    /// <summary>
    /// Local x of the icon at full progress; a progress of 0.5 puts it at 132.
    /// </summary>
    private float max = 264;

    public GameObject icon;

    public float interpolate;

    private float progress = -1;
    private float currentProgress;

    private GameObject player;

    private bool activate;

    public void SetProgress (float prog)
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if (player && player.GetComponent<HealthScript>().IsDead())
        {
            return;
        }
        this.transform.parent.gameObject.SetActiveRecursively(true);

        // Values outside 0–1 are clamped, and any set value ends the initial -1 "not started"
        // state that keeps the bar hidden.
        progress = Mathf.Clamp(prog, 0, 1);
    }

	// Update is called once per frame
	void Update () {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        if (progress < 0 || (player && player.GetComponent<HealthScript>().IsDead()))
        {
            this.transform.parent.gameObject.SetActiveRecursively(false);
            return;
        }

        if (!this.gameObject.active || TimeSlowManager.GetTimeSlowManager().IsPaused())
        {
            return;
        }

        if (interpolate > 0)
        {
            // Covers 1/interpolate of the remaining gap per second. For example, with interpolate
            // 0.5, a gap of 1 and deltaTime 0.02, the icon moves 0.04 this frame.
            currentProgress += (progress - currentProgress) / interpolate * Time.deltaTime;
        }
        else
        {
            currentProgress = progress;
        }

        Vector3 localPos = icon.transform.localPosition;

        localPos.x = currentProgress * max;

        icon.transform.localPosition = localPos;
	}
}
