/*
 * Plays a swoop animation at random intervals that grow as swoops add up. The object deactivates
 * itself on its first LateUpdate and only swoops while something reactivates it.
 */
using UnityEngine;

public class MantaBirdAttackerScript : MonoBehaviour {

    public Animation swoop;

    int timesSwooped;
    float nextSwoop;

    bool firstRun = true;

    void Update()
    {
        if (!this.gameObject.active)
        {
            return;
        }
        if (!swoop.isPlaying && Time.time > nextSwoop)
        {
            swoop.Play();
            timesSwooped++;
            // timesSwooped/2 uses integer division, so mult runs 1, 2, 2, 3, 3… After the third
            // swoop, the next one comes 20–40 s later.
            float mult = 1 + timesSwooped/2;
            nextSwoop = Time.time + Random.Range(10 * mult, 20 * mult);
        }
    }

    void LateUpdate()
    {
        if (firstRun)
        {
            firstRun = false;
            this.gameObject.SetActiveRecursively(false);
        }
    }
}
