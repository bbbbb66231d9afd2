/*
 * Animates a line renderer as a flickering magma streak. Both ends and both widths oscillate with
 * random phase offsets, and rotation stays at a random Z angle. Three seconds after Start, the
 * tint alpha fades out over two seconds.
 */
using UnityEngine;

public class MagmaBallOscilateScript : MonoBehaviour {

    void Start ()
    {
        phaseOffsets = new float[4];
        for (int i = 0; i < 4; i++)
        {
            phaseOffsets[i] = Random.value;
        }
        startTime = Time.time;
        randomRot = Random.value * 360;
    }

    void FixedUpdate () {
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, randomRot));
    }

	// Update is called once per frame
	void Update (){	
        LineRenderer render = GetComponent<LineRenderer>();
        if (Time.time - startTime > 3)
        {
            // For example, 4 s after start disappear is 1 and alpha is 0.25; at 5 s alpha reaches
            // 0.
            float disappear = 2 - ((Time.time - startTime) - 3);
            render.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * (disappear / 2)));
        }

        // Since |cos|/2.5 is at most 0.4, near stays within -1.5 to -1.1 and far within 1.1 to
        // 1.5.
        float near = -1.5f + Mathf.Abs(Mathf.Cos(Time.time * 5 + phaseOffsets[0])/2.5f);
        float far = 1.5f - Mathf.Abs(Mathf.Cos(Time.time * 3 + phaseOffsets[1])/2.5f);

        render.SetPosition(0, Vector3.up * near);
        render.SetPosition(1, Vector3.up * far);

        // Each width swings 1/6 either side of 0.45, roughly 0.28 to 0.62.
        float startThick = 0.45f + Mathf.Cos(Time.time * 6 + phaseOffsets[2])/6;
        float endThick = 0.45f + Mathf.Sin(Time.time * 8 + phaseOffsets[3])/6;

        render.SetWidth(startThick, endThick);
	}

    private float[] phaseOffsets;

    private float startTime;

    private float randomRot;
}
