/*
 * Lets a numbered game controller drive this character's weapon moves in a versus match. Until
 * setup succeeds, Update sets team materials, links a health bar and hit-screen renderers for the
 * controller's side, and picks a hurt emitter. On the first frame it also registers this character
 * as an enemy with every other MovementScript facing the opposite way. Each frame after that it
 * reads the controller's two axes and turns a push past 0.65 into one upper-body weapon animation.
 * An axis can fire again only after the stick comes back inside 0.25.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControlledEnemy : MonoBehaviour {

    
    private bool reset = true;
    /// <summary>
    /// Latches for each axis: set false when that axis fires, and true again once the stick returns
    /// near centre.
    /// </summary>
    private bool resetHoriz = true;
    private bool resetVert = true;
    /// <summary>
    /// Forms the axis names, such as "HorizontalController1", and picks the side: 1 uses the left
    /// health bar and hit screens, and any other value uses the right ones.
    /// </summary>
    public int controllerNumber = 1;

    /// <summary>
    /// Enables for each direction; nothing in this class sets them false, so every direction can
    /// fire.
    /// </summary>
    private bool canUp = true;
    private bool canDown = true;
    private bool canSpin = true;
    private bool canBlock = true;

    public MenuScript pauseMenu;

    /// <summary>
    /// setHealth stays false while a VoidChosenScript is present that does not follow in
    /// multiplayer, so the whole setup block, including the hit-screen search, runs again each
    /// frame.
    /// </summary>
    private bool setMoveScript = false;
    private bool setHealth = false;
    
    public GameObject buddySpawn;

    public GameObject hurtEmitterAlternate;
    void Update () {
        if (!setHealth) {
            //setting material 
            VoidChosenScript vc = GetComponent<VoidChosenScript>();
            if (!vc) {
                foreach (VersusSwapMaterial vsm in GetComponentsInChildren<VersusSwapMaterial>()) {
                    vsm.SetTeam(controllerNumber);
                }
                setHealth = true;

                // Controller 1 looks up the tag "HealthBar" and any other number looks up
                // "HealthBarRight"; the call throws if no object has that tag.
                HealthBarScript hbs = GameObject.FindGameObjectWithTag("HealthBar" + (controllerNumber == 1?"":"Right")).GetComponent<HealthBarScript>();
                hbs.BreakPiece(0, 0);
            } else if(vc.ShouldFollowInMultiplayer()){
                foreach (VersusSwapMaterial vsm in GetComponentsInChildren<VersusSwapMaterial>()) {
                    vsm.SetTeam(controllerNumber);
                }
                setHealth = true;

                HealthBarScript hbs = GameObject.FindGameObjectWithTag("HealthBar" + (controllerNumber == 1 ? "" : "Right")).GetComponent<HealthBarScript>();
                GetComponent<HealthScript>().healthBar = hbs;
                hbs.BreakPiece(1, 1);
                hbs.SetName(name);
            }

            List<MeshRenderer> hitScreen = new List<MeshRenderer>();
            // Collects the renderers of all objects tagged "HitScreenLeft" or "HitScreenRight",
            // skipping any without a MeshRenderer.
            foreach (GameObject h in GameObject.FindGameObjectsWithTag("HitScreen" + (controllerNumber == 1 ? "Left" : "Right"))) {
                if (h) {
                    MeshRenderer m = h.GetComponent<MeshRenderer>();
                    if (m) {
                        hitScreen.Add(m);

                    }
                }
            }

            HealthScript hs = GetComponent<HealthScript>();
            if (hs) {
                hs.hitScreenEffect = hitScreen.ToArray();
                // Only controller 1 swaps in the alternate hurt emitter.
                if (controllerNumber == 1) {
                    hs.SetHurtEmitter(hurtEmitterAlternate);
                }
            }
        }
        if (!setMoveScript) {
            setMoveScript = true;
            foreach (MovementScript ms in FindObjectsOfType(typeof(MovementScript))) {
                if (ms != GetComponent<MovementScript>()) {
                    // The dot product of the two world-forward vectors, each taken in its own
                    // character's local space, is negative when the characters face roughly
                    // opposite ways: yaws of 0 and 180 degrees give -1. Only such pairs get
                    // linked, and the other script adds this one as its enemy.
                    if (Vector3.Dot(ms.transform.InverseTransformDirection(Vector3.forward),transform.InverseTransformDirection(Vector3.forward)) < 0) {
                        ms.AddEnemy(GetComponent<MovementScript>());
                    }
                }
            }
        }
        UpperBodyPhysics ubp = GetComponentInChildren<UpperBodyPhysics>();
        if (ubp != null) {
            float x = Input.GetAxis("HorizontalController" + controllerNumber);
            float y = Input.GetAxis("VerticalController" + controllerNumber);

            if (resetVert) {
                // The 0.65 fire threshold and the 0.25 re-arm threshold leave a gap, so a stick
                // held around 0.5 neither fires nor re-arms.
                if (y > 0.65f) {
                    if (canUp) {
                        // Up swipes up and down swipes down; left blocks and right spins.
                        ubp.StartNewAnimation(WeaponAnimType.UP);
                    }
                    // The latch clears even when the direction is disabled, so a disabled push
                    // still has to return to centre.
                    resetVert = false;
                } else if (y < -0.65f) {
                    if (canDown) {
                        ubp.StartNewAnimation(WeaponAnimType.DOWN);
                    }
                    resetVert = false;
                }
            } else {
                if (Mathf.Abs(y) < 0.25f) {
                    resetVert = true;
                }
            }


            if (resetHoriz) {
                if (x < -0.65f) {
                    if (canBlock) {
                        ubp.StartNewAnimation(WeaponAnimType.BLOCK);
                    }
                    resetHoriz = false;
                } else if (x > 0.65f) {
                    if (canSpin) {
                        ubp.StartNewAnimation(WeaponAnimType.SPIN);
                    }
                    resetHoriz = false;
                }
            }
            // A push that just fired is beyond 0.65, so this check cannot re-arm it in the same
            // frame.
            if (!resetHoriz) {
                if (Mathf.Abs(x) < 0.25f) {
                    resetHoriz = true;
                }
            }

        }
    }
}
