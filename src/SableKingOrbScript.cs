/*
 * Homing orb that steers toward a point 1.5 units above the player each physics step, with capped
 * acceleration and a minimum speed of 5. On touching the player it deals 10 damage and explodes on
 * the next Update. If the player's sword is defending, it instead plays a deflect sound and stops
 * homing. A collision with the player's sword also deflects it. Once deflected it flies on
 * unsteered and can no longer hurt the player.
 */
using UnityEngine;

public class SableKingOrbScript : MonoBehaviour {
    public GameObject explode;
    public AudioClip deflectSound;
    private HealthScript player;
    private bool doDestroy = false;
    private bool follow = true;
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<HealthScript>();
        rigidbody.useGravity = false;
    }
	
    void FixedUpdate () {
        if (follow) {
            Vector3 toMoveTo = (player.transform.position + Vector3.up * 1.5f - rigidbody.position);
            // Aims for a velocity of twice the offset per step minus the current velocity, then
            // halves the acceleration needed. For example, an offset of 1 unit, a step of 0.02 and
            // zero velocity give 100 and then 2500, which the cap cuts to 40.
            Vector3 desiredVelocity = (2 * toMoveTo / Time.deltaTime - rigidbody.velocity);
            Vector3 desiredAccel = (desiredVelocity - rigidbody.velocity)/Time.deltaTime/2;
            float thresh = 40;
            // Because the raw value divides by the step twice, it is usually far above 40, so the
            // cap is what makes the turn gradual.
            float safeAccel = Mathf.Min(desiredAccel.magnitude, thresh);
            rigidbody.AddForce(rigidbody.mass * desiredAccel.normalized * safeAccel);
            // Keeps the direction but raises the speed to at least 5; a zero velocity stays zero,
            // since its normalized vector is zero.
            rigidbody.velocity = rigidbody.velocity.normalized * Mathf.Max(rigidbody.velocity.magnitude, 5);
        }
    }

	// Update is called once per frame
	void Update () {
        // The hit only sets doDestroy; destruction happens here, and the explosion effect is
        // removed after 2 seconds.
        if (doDestroy) {
            GameObject ex = (GameObject)Instantiate(explode, transform.position, transform.rotation);
            Destroy(ex, 2);
            Destroy(gameObject);
        }
	}

    void OnTriggerEnter (Collider other) {
        if (doDestroy) {
            return;
        }
        if (follow) {
            HealthScript hit = other.gameObject.GetComponent<HealthScript>();
            if (hit && hit.player) {
                // Assumes the player has a SwordFollowerScript among its children.
                if (hit.GetComponentInChildren<SwordFollowerScript>().IsDefending()) {
                    audio.PlayOneShot(deflectSound);
                    follow = false;
                } else {
                    hit.Hit(10, 0, -1);
                    doDestroy = true;
                }
            }
        }
    }

    void OnCollisionEnter (Collision other) {
        if (follow) {
            if (other.collider) {
                SwordFollowerScript fol = SwordDescription.GetSwordHolderFromCollider(other.collider);
                if (fol && fol.isPlayer) {
                    audio.PlayOneShot(deflectSound);
                    follow = false;
                }
            }
        }
    }
}
