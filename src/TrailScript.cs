/*
 * Leaves a fading trail of copies behind this object for a set time. Start makes numTrail hidden
 * child copies of decreasing opacity; Trail shows them until a deadline, and LateUpdate records
 * this object's pose each frame, places the copies on the latest poses, and calls StopTrail once
 * the deadline passes.
 */
using UnityEngine;
using System.Collections;

public class TrailScript : MonoBehaviour {
    public GameObject toTrail;
    public int numTrail;
    public float opacity;

    float trailUntil = -1;
    System.Collections.ArrayList trail = new System.Collections.ArrayList();
    System.Collections.ArrayList trailPos = new System.Collections.ArrayList();
    System.Collections.ArrayList trailRot = new System.Collections.ArrayList();

	// Use this for initialization
	void Start () {
        for (int i = 0; i < numTrail; ++i)
        {
            GameObject trailObj = (GameObject)GameObject.Instantiate(toTrail, transform.position, transform.rotation);
            trailObj.transform.parent = transform;
            trailObj.transform.localScale = new Vector3(1, 1, 1);
            // Alpha falls with index as opacity * (0.5 - (i/n)^2 / 2): with 4 copies, copy 0 gets
            // 0.5 and copy 3 about 0.22 of opacity.
            trailObj.renderer.material.SetColor("_TintColor",
                new Color(0.5f, 0.5f, 0.5f, opacity * (0.5f - Mathf.Pow((float)i / numTrail, 2)/2)));
                
            trail.Add(trailObj);
        }

        StopTrail();
	}

    public void Trail(float time)
    {
        trailUntil = Time.time + time;

        foreach (GameObject trailObj in trail)
        {
            trailObj.renderer.enabled = true;
        }
    }

    public void StopTrail()
    {
        trailUntil = -1;
        trailPos.Clear();
        trailRot.Clear();

        foreach (GameObject trailObj in trail)
        {
            trailObj.renderer.enabled = false;
        }
    }

    void LateUpdate()
    {
        if (trailUntil < 0)
            StopTrail();

        if(Time.time > trailUntil) {
            StopTrail();
        }
        else {
            trailPos.Add(transform.position);
            trailRot.Add(transform.rotation);

            if(trailPos.Count > numTrail) {
                trailPos.RemoveAt(0);
                trailRot.RemoveAt(0);
            }

            // Copy numTrail-1-i takes sample i, so the most opaque copy 0 sits on the newest pose;
            // until the history fills, missing samples reuse the newest.
            for(int i = 0; i < numTrail; ++i) {
                ((GameObject)trail[numTrail - i - 1]).transform.position = (Vector3)trailPos[Mathf.Min(trailPos.Count - 1, i)];
                ((GameObject)trail[numTrail - i - 1]).transform.rotation = (Quaternion)trailRot[Mathf.Min(trailPos.Count - 1, i)];
            }
        }
    }
}
