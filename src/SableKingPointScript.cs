/*
 * Runs a single fade sequence after this object has been disabled and then re-enabled. Its
 * renderers fade in over half a second and hold for 1.5 seconds. Then a disappear particle effect
 * plays while they fade out over one second, after which dude and all its children are
 * deactivated. Two timestamps move from infinite values to real times and back again, so each
 * stage fires once.
 */
using UnityEngine;

public class SableKingPointScript : MonoBehaviour {
    /// <summary>
    /// Negative infinity means the sequence has not started; positive infinity after the fade-in
    /// means that stage is over and cannot restart.
    /// </summary>
    private float disappearAt = float.NegativeInfinity;
    private float deactivateAt = float.PositiveInfinity;
    public SkinnedMeshRenderer ragdollmesh;
    public GameObject dude;
    public ParticleSystem disappear;
    /// <summary>
    /// Set by OnDisable; until then Update returns early, so nothing happens on the first enable.
    /// </summary>
    private bool didDeactivate = false;
    private Renderer[] meshes;
    void OnDisable () {
        didDeactivate = true;
    }

    void Start () {
        // Gathered once at first enable, so renderers added later are not faded.
        meshes = GetComponentsInChildren<Renderer>();
    }

    void Update () {
        if (gameObject.active) {
            if (!didDeactivate) {
                return;
            }
            if (disappearAt < 0) {
                disappearAt = Time.time + 2;
            }
        }

        if (disappearAt != float.PositiveInfinity && Time.time < disappearAt) {
            // Fade-in: at 2 seconds left val is 0.5 and alpha is 0; at 1.5 seconds left val is 0
            // and alpha is 1; after that the clamp holds alpha at 1.
            float val = disappearAt - Time.time - 1.5f;
            float mult = Mathf.Clamp(1 - val * 2, 0, 1);
            foreach (Renderer r in meshes) {
                // Reading r.material gives each renderer its own material instance, so shared
                // materials are untouched.
                Material m = r.material;
                if (m) {
                    if (m.HasProperty("_TintColor")) {
                        Color cur = m.GetColor("_TintColor");
                        cur.a = mult;
                        m.SetColor("_TintColor", cur);
                    } else if (m.HasProperty("_Color")) {
                        Color cur = m.color;
                        cur.a = mult;
                        m.color = cur;
                    }
                }
            }
        } else if (deactivateAt < float.PositiveInfinity) {
            // Fade-out: alpha equals the seconds remaining, clamped, so it falls from 1 to 0 over
            // one second.
            float val = deactivateAt - Time.time;
            float mult = Mathf.Clamp(val, 0, 1);
            foreach (Renderer r in meshes) {
                Material m = r.material;
                if (m) {
                    if (m.HasProperty("_TintColor")) {
                        Color cur = m.GetColor("_TintColor");
                        cur.a = mult;
                        m.SetColor("_TintColor", cur);
                    } else if (m.HasProperty("_Color")) {
                        Color cur = m.color;
                        cur.a = mult;
                        m.color = cur;
                    }
                }
            }
        }
        // Comparing with positive infinity is false, so once this branch resets disappearAt it
        // cannot fire again.
        if (Time.time > disappearAt) {
           
            disappearAt = float.PositiveInfinity;
            deactivateAt = Time.time + 1;
            disappear.Play();
        }
        if (Time.time > deactivateAt) {
            deactivateAt = float.PositiveInfinity;
            dude.SetActiveRecursively(false);
        }
	}
}
