/*
 * Selects a power by number key and fires it on Space. Keys 1 to 9 select 1 to 9 and 0 selects 10,
 * starting at 1. Space calls UsePower on availablePowers at that number minus one, passing
 * baseRig, so the array needs at least that many entries.
 */
using UnityEngine;

public class PowerSelectScript : MonoBehaviour
{
    public Power[] availablePowers;
    public UpperBodyPhysics baseRig;

    private int currentPower = 1;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentPower = 1;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentPower = 2;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentPower = 3;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            currentPower = 4;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            currentPower = 5;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            currentPower = 6;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            currentPower = 7;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            currentPower = 8;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            currentPower = 9;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            currentPower = 10;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            availablePowers[currentPower - 1].UsePower(baseRig);
        }
    }
}
