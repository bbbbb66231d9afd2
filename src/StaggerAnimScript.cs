/*
 * Starts every animation state at one shared random normalized time.
 */
using UnityEngine;

public class StaggerAnimScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        float rand = Random.value;
        foreach (AnimationState state in animation)
        {
            state.normalizedTime = rand;
        }
    }
}
