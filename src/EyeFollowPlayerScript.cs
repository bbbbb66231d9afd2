/*
 * Each frame turns this object about world Y only, facing toFollow plus offset degrees of yaw.
 */
using UnityEngine;

public class EyeFollowPlayerScript : MonoBehaviour 
{
	public GameObject toFollow;
	public float offset;
	void Update () 
	{
		Quaternion q = Quaternion.LookRotation(toFollow.transform.position - transform.position, Vector3.up);
		transform.rotation = Quaternion.Euler(new Vector3(0, q.eulerAngles.y + offset, 0));
	}
}
