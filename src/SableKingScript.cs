/*
 * Chains a ranged attack onto ubp's horizontal swipe. Once per swipe ID, after 44% of that
 * animation, the player is pushed back, and half a second later ubp starts the sword-point
 * animation. Half a second after that, an orb spawns at spawnPosition if the point animation is
 * still running. While either timer is pending, this object's movement is held at zero. The camera
 * eases toward moveCameraTo while waiting for the point, holds still while waiting for the orb,
 * and eases back to rest when no timer is pending.
 */
using UnityEngine;

public class SableKingScript : MonoBehaviour {

    private MovementScript player;
    public UpperBodyPhysics ubp;
    public SableKingOrbScript orb;
    public Transform spawnPosition;

    /// <summary>
    /// Starts at -1, so any swipe ID other than -1 can trigger the first counter.
    /// </summary>
    private int lastShot = -1;

    private float pointAt = Mathf.Infinity;
    private float orbAt = Mathf.Infinity;
    public Vector3 moveCameraTo;

    private Camera cam;

    public SwordFollowerScript sfs;
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<MovementScript>();
        cam = Camera.mainCamera;
    }

    void Update () {
        int swipe = sfs.GetSwipeID();
	    if (orbAt < Mathf.Infinity || pointAt < Mathf.Infinity) {
            GetComponent<MovementScript>().SetVelocity(0);
        }

        // The orb timer is checked first, and only one of these branches runs per frame.
        if (Time.time > orbAt) {
            orbAt = Mathf.Infinity;
            // An orb is fired only if the casting animation, the sword point, is still playing, so
            // being interrupted cancels the shot.
            if (ubp.GetAnimation() == UpperBodyPhysics.SWORD_POINT) {
                SableKingOrbScript o = Instantiate(orb, spawnPosition.position, Quaternion.identity) as SableKingOrbScript;
                foreach (Collider c in sfs.GetComponentsInChildren<Collider>()) {
                    if (c && c.enabled) {
                        // The new orb ignores every enabled collider under sfs, so those colliders
                        // cannot hit or deflect it.
                        Physics.IgnoreCollision(c, o.collider);
                    } 
                }
                // The orb is destroyed after 5 seconds even if it never hits.
                Destroy(o.gameObject, 5);
            }
        } else if (Time.time > pointAt) {
            pointAt = Mathf.Infinity;
            orbAt = Time.time + 0.5f;
            ubp.StartNewAnimation(UpperBodyPhysics.SWORD_POINT);
        } else if (pointAt < Mathf.Infinity) {
            cam.transform.localPosition = Vector3.Slerp(cam.transform.localPosition, moveCameraTo, Time.deltaTime * 5);
        } else if (orbAt == Mathf.Infinity) {
            cam.transform.localPosition = Vector3.Slerp(cam.transform.localPosition, Vector3.zero, Time.deltaTime * 2);
        }
        // Counters the player's horizontal swipe once per swipe, shortly after it passes 44% of
        // its length.
        if (ubp.GetAnimation() == UpperBodyPhysics.SWIPEHORIZONTAL && lastShot != swipe && ubp.GetAnimationTime() > 0.44) {
    	    lastShot = swipe;
            player.SetVelocity(-10);
            pointAt = Time.time + 0.5f;
        }
	}
}
