/*
 * Makes a projectile stick into a body part of the first non-player character it hits, damaging
 * that character's HealthScript once on impact and then continuously while attached. Sticking
 * parents the object to the hit collider, makes it kinematic and turns off its collisions. Update
 * restores free physics if the parent is cleared.
 */
using UnityEngine;

public class MagmaStickScript : MonoBehaviour
{

    public float hurtPerSecond;
    public float initialHurt;
    public int hurtType = -2;
    public bool pointAt;

    public ParticleSystem colliding;

    public float totalHurt;

    private HealthScript attachedTo;

    void OnCollisionEnter(Collision collision)
    {
        if (rigidbody.isKinematic)
        {
            return;
        }

        if (!this.collider.enabled || !collision.collider.enabled)
        {
            return;
        }

        if (colliding)
        {
            colliding.Play();
        }

        HealthScript healthScript = null;
        // Walks up from the hit collider to the nearest object with a HealthScript; reaching the
        // root without one ends the method with no damage.
        for (GameObject obj = collision.collider.gameObject; obj != null; obj = obj.transform.parent.gameObject)
        {
            HealthScript script = obj.GetComponent<HealthScript>();
            if (script)
            {
                healthScript = script;
                break;
            }

            if (!obj.transform.parent)
            {
                return;
            }
        }



        // Hits on the player still play the particle effect but never stick or hurt.
        if (healthScript.gameObject.tag == "Player")
        {
            return;
        }

        // Only hits on the BodyPart layer stick; other hits on a character just play the particle.
        if (collision.gameObject.layer == LayerMask.NameToLayer("BodyPart"))
        {

            foreach (Collider coll in healthScript.GetComponentsInChildren<Collider>())
            {
                if (coll.enabled)
                {
                    // Ignoring every enabled collider of the target stops this object colliding
                    // with that character again after Update re-enables its collider.
                    Physics.IgnoreCollision(collider, coll);
                }
            }
            transform.parent = collision.gameObject.transform;
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            collider.enabled = false;
            attachedTo = healthScript;
            if (pointAt)
            {
                // Turns toward the hit part's origin, using the object's local right axis as up.
                rigidbody.MoveRotation(Quaternion.LookRotation(collision.gameObject.transform.position - transform.position, transform.TransformDirection(Vector3.right)));
            }
            if (initialHurt > 0)
            {
                attachedTo.Hit(initialHurt, 0, hurtType);
            }
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        if (colliding)
        {
            colliding.Stop();
        }
    }

    void Update()
    {
        // Once unparented, the object becomes a free physics body again and stops hurting anyone.
        if (transform.parent == null)
        {
            attachedTo = null;
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
            collider.enabled = true;
        }
        if (attachedTo && hurtPerSecond > 0)
        {
            // Damage is spread over frames. For example, hurtPerSecond 10 at 60 fps applies about
            // 0.167 per frame, and totalHurt adds up what was applied.
            attachedTo.Hit(hurtPerSecond * Time.deltaTime, 0, hurtType, false, false);
            totalHurt += hurtPerSecond * Time.deltaTime;
        }
    }
}
