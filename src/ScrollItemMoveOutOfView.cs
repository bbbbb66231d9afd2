/*
 * Each late update, offsets and rotates this item in proportion to its parent's distance from
 * center. A distance of 0 gives no offset and rotInitial; a distance of 1 gives rotFinal.
 */
using UnityEngine;


public class ScrollItemMoveOutOfView : MonoBehaviour
{
	
	public Transform center;
	
	public Vector3 localDistMax;
	
	public Vector3 rotInitial;
	
	public Vector3 rotFinal;
	
	public float scale;
	
	void LateUpdate()
	{

		if (gameObject.active)
		{
			float dist = (center.position - transform.parent.position).magnitude;
			transform.localPosition = localDistMax * dist * scale;
			transform.localRotation = Quaternion.Euler(( rotFinal - rotInitial) * dist + rotInitial);
		}
	}
	
}
