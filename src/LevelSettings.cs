/*
 * Gives the force to apply to a dying ragdoll from the optional attractor, or zero when none is
 * assigned.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {

    public TempleRotate ragdollAttractor;

    public Vector3 GetDeathForce(RagdollScript ragdoll)
    {
        if (!ragdollAttractor)
        {
            return Vector3.zero;
        }
        return ragdollAttractor.GetDeathForce(ragdoll);
    }
}
