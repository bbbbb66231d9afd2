/*
 * Each frame turns this object about center's vertical axis by the Player object's velocity times
 * deltaTime, keeps child rigidbodies kinematic, and gives ragdolls a fixed death force.
 */
using UnityEngine;

public class TempleRotate : MonoBehaviour
{
    public Transform center;

    // Update is called once per frame
	void Update () {
	    float velocity = GameObject.Find("Player").GetComponent<MovementScript>().GetVelocity();
        transform.RotateAround(center.position, Vector3.up, Time.deltaTime * velocity);

        foreach(var rb in GetComponentsInChildren<Rigidbody>())
        {
            rb.isKinematic = true;
        }
	}

    public Vector3 GetDeathForce(RagdollScript ragdoll)
    {
        return new Vector3(5000.0f, 5000.0f, 5000.0f);
    }
}
