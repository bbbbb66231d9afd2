/*
 * Maps W, S, D and A presses to the up, down, block and spin animations on the child rig, firing
 * at most one per frame in that order of precedence.
 */
using UnityEngine;

public class SelectStrikeScriptWASD : MonoBehaviour
{
    private bool reset = true;

    private void Update()
    {
        UpperBodyPhysics ubp = GetComponentInChildren<UpperBodyPhysics>();
        if (ubp != null)
        {
            if (Input.GetKeyDown(KeyCode.W))
                ubp.StartNewAnimation(WeaponAnimType.UP);
            else if (Input.GetKeyDown(KeyCode.S))
                ubp.StartNewAnimation(WeaponAnimType.DOWN);
            else if (Input.GetKeyDown(KeyCode.D))
                ubp.StartNewAnimation(WeaponAnimType.BLOCK);
            else if (Input.GetKeyDown(KeyCode.A))
                ubp.StartNewAnimation(WeaponAnimType.SPIN);
        }
    }
}
