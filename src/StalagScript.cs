/*
 * Lets a kinematic top fall when a player-owned sword enters the trigger, pushing it hard if the
 * rig is in animation 4 between times 0.3 and 0.8. Once the top has no parent, it moves to the
 * Default layer and gets one sideways push.
 */
using UnityEngine;

public class StalagScript : MonoBehaviour
{
    public Rigidbody top;

    public Transform forceAt;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Makes the trigger act only once.
    /// </summary>
    bool hit;

    bool done;

    void OnTriggerEnter(Collider other)
    {
        if (hit)
        {
            return;
        }

        SwordFollowerScript sword = SwordDescription.GetSwordHolderFromCollider(other);

        if (sword && sword.owner && sword.owner.tag == "Player" && top.isKinematic)
        {
            top.isKinematic = false;
            hit = true;

            float animTime = sword.bodyRig.GetAnimationTime();

            if (sword.bodyRig.GetAnimation() == 4 && animTime > 0.3f && animTime < 0.8f)
            {
                top.rigidbody.AddForceAtPosition(new Vector3(20000, 2000, 5000), forceAt.position);
            }

        }
    }

    void Update()
    {
        // done keeps the push and layer change to a single frame.
        if (!done && top && top.rigidbody && top.transform.parent == null)
        {
            done = true;
            top.gameObject.layer = LayerMask.NameToLayer("Default");
            top.rigidbody.AddForceAtPosition(new Vector3(5000, 0, 0), forceAt.position);

        }
    }
}
