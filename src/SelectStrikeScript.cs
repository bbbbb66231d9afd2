/*
 * Turns stick, button and touch input into weapon animations on the child UpperBodyPhysics rig,
 * with each move gated by a flag that the Set methods toggle. Input is read only while unpaused
 * and, if a PlayerScript is present, after it has started. A stick move fires once per push, and
 * the stick must return near the centre before it can fire again. A swipe fires once per touch,
 * and the larger axis of its movement picks the move.
 */
using UnityEngine;

public class SelectStrikeScript : MonoBehaviour
{
    public PowerButton powerButton;
    public MenuScript pauseMenu;
    /// <summary>
    /// Set via PowerButton; raises the swipe threshold from 0 to 8 pixels and is cleared when a
    /// swipe fires or no touch is down.
    /// </summary>
    private bool pressedPowerButton;

    /// <summary>
    /// Cleared after a swipe fires and restored when the touch ends, so one touch triggers at most
    /// one move.
    /// </summary>
    private bool reset = true;
    private bool resetHoriz = true;
    private bool resetVert = true;

    private bool canUp = true;
    private bool canDown = true;
    private bool canSpin = true;
    private bool canPower = true;
    private bool canBlock = true;

    private void Update()
    {
        if (TimeSlowManager.GetTimeSlowManager().IsPaused())
            return;

        UpperBodyPhysics ubp = GetComponentInChildren<UpperBodyPhysics>();
        PlayerScript player = GetComponent<PlayerScript>();

        if (Input.GetButton("BackButton") || Input.GetKeyDown(KeyCode.Escape) || Input.GetButton("StartButton"))
            pauseMenu.Toggle();

        if (ubp != null)
        {
            // Accepts input when there is no PlayerScript, or once it has started.
            if (player && player.Started() || !player)
            {
                float horiz = Input.GetAxis("Horizontal");
                float vert = Input.GetAxis("Vertical");

                // A push past 0.65 fires the move and locks the axis until it is back within 0.25,
                // so holding the stick does not repeat the move.
                if (resetVert)
                {
                    if (vert > 0.65f)
                    {
                        if (canUp)
                            ubp.StartNewAnimation(WeaponAnimType.UP);
                        resetVert = false;
                    }
                    else if (vert < -0.65f)
                    {
                        if (canDown)
                            ubp.StartNewAnimation(WeaponAnimType.DOWN);
                        resetVert = false;
                    }
                }
                else if (Mathf.Abs(vert) < 0.25f)
                    resetVert = true;

                if (resetHoriz)
                {
                    if (horiz < -0.65f)
                    {
                        if (canBlock)
                            ubp.StartNewAnimation(WeaponAnimType.BLOCK);
                        resetHoriz = false;
                    }
                    else if (horiz > 0.65f)
                    {
                        if (canSpin)
                            ubp.StartNewAnimation(WeaponAnimType.SPIN);
                        resetHoriz = false;
                    }
                }

                if (!resetHoriz && Mathf.Abs(horiz) < 0.25f)
                    resetHoriz = true;

                //POWER BUTTON
                if (Input.GetButtonDown("Jump"))
                {
                    if (canPower)
                        powerButton.PressButton();
                }

                if (Input.touchCount > 0)
                {
                    if (reset)
                    {
                        // Only the first touch is read, on movement or release.
                        if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                            Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            Vector2 dir = Input.GetTouch(0).deltaPosition;

                            if (dir.magnitude > (pressedPowerButton ? 8 : 0))
                            {
                                reset = false;
                                pressedPowerButton = false;

                                float swipeVert = Vector3.Dot(Vector3.up, dir);
                                float swipeHoriz = Vector3.Dot(Vector3.right, dir);

                                // The larger axis wins: a delta of (3, −10) is vertical and
                                // negative, so it starts DOWN.
                                if (Mathf.Abs(swipeHoriz) > Mathf.Abs(swipeVert))
                                {
                                    if (swipeHoriz < 0f)
                                    {
                                        if (canBlock)
                                            ubp.StartNewAnimation(WeaponAnimType.BLOCK);
                                    }
                                    else
                                    {
                                        if (canSpin)
                                            ubp.StartNewAnimation(WeaponAnimType.SPIN);
                                    }
                                }
                                else
                                {
                                    if (swipeVert > 0f)
                                    {
                                        if (canUp)
                                            ubp.StartNewAnimation(WeaponAnimType.UP);
                                    }
                                    else
                                    {
                                        if (canDown)
                                            ubp.StartNewAnimation(WeaponAnimType.DOWN);
                                    }
                                }
                            }
                        }
                    }
                    // Ending the touch re-arms swiping even if no move fired.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        reset = true;
                }
                else
                    pressedPowerButton = false;
            }
        }
    }

    public void PressedPowerButton()
    {
        pressedPowerButton = true;
    }

    public void SetUp(bool enabled)
    {
        canUp = enabled;
    }

    public void SetDown(bool enabled)
    {
        canDown = enabled;
    }

    public void SetSpin(bool enabled)
    {
        canSpin = enabled;
    }

    public void SetBlock(bool enabled)
    {
        canBlock = enabled;
    }

    public void SetPower(bool enabled)
    {
        canPower = enabled;
    }
}
