/*
 * Keyboard and mouse input for the child sword trigger: arrow keys swipe strikes, and Space
 * toggles between two named weapons.
 */
using UnityEngine;

public class SwipeControlScript : MonoBehaviour
{
    private Vector3 startPos;
    private bool hammer = false;

    private void Update()
    {
        SwordTriggerScript swordTS = GetComponentInChildren<SwordTriggerScript>();
        if (swordTS != null)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
                swordTS.SwipeWeapon(SwipeType.STRIKE1);
            else if (Input.GetKeyDown(KeyCode.DownArrow))
                swordTS.SwipeWeapon(SwipeType.STRIKE2);
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                hammer = !hammer;
                swordTS.SetWeapon(hammer ? "Hammer" : "TestSword");
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Only clicks on the right half count: the upper half gives STRIKE1, the lower
                // STRIKE2.
                if (Input.mousePosition.x > Screen.width / 2)
                    swordTS.SwipeWeapon(Input.mousePosition.y > Screen.height / 2 ? SwipeType.STRIKE1 : SwipeType.STRIKE2);
            }
        }
    }
}
