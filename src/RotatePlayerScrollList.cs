/*
 * Turns around Y with the scroll: 45° at position 0, 315° at 1.
 */
using UnityEngine;

public class RotatePlayerScrollList : MonoBehaviour
{

	public UIScrollList scroll;
	
	void Update()
	{
		transform.localRotation = Quaternion.Euler(new Vector3(0, scroll.ScrollPosition * 270 + 45, 0));
	}
}
