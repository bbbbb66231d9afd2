/*
 * Finds the Ground layer with a line cast from 3 units above the object to 7 below. With move
 * false, one cast runs on the first LateUpdate; it moves the rigidbody to the hit height only
 * before the player has started, and records that height. With move true, every LateUpdate
 * restores the starting local pose, then sets the height to hit plus offset and aligns up with the
 * surface normal.
 */
using UnityEngine;

public class DropToGround : MonoBehaviour
{
	private float lastGroundHeight;
	
	private GameObject player;
	
	private Vector3 pos;
	
	private Quaternion rot;
	public float offset = 0;
	
	/**
	 * Did we move every update or just once?
	 */
	public bool move = false;

	public bool started = false;
	
	void Start()
	{
		pos = transform.localPosition;
		rot = transform.localRotation;
	}

	void LateUpdate()
	{
		if (!move && !started)
		{
			started = true;
			DropCast();
		}

		if (move)
		{
			Vector3 start = transform.position + new Vector3(0, 3, 0);
			RaycastHit info;
			if (Physics.Linecast(start, start - new Vector3(0,10,0), out info, 1 << LayerMask.NameToLayer("Ground")))
			{
				transform.localPosition = pos;
				transform.localRotation = rot;
				transform.position = new Vector3(transform.position.x, info.point.y + offset, transform.position.z);
				transform.rotation = Quaternion.FromToRotation(Vector3.up,info.normal);
			}
		}
	}
	
	public float DropCast()
	{
		if (!player)
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}
		Vector3 start = transform.position + new Vector3(0,3,0);
		RaycastHit info;
		if (Physics.Linecast(start, start - new Vector3(0,10,0), out info, 1 << LayerMask.NameToLayer("Ground")))
		{
			if (player && !player.GetComponent<PlayerScript>().Started())
			{
				rigidbody.MovePosition(new Vector3(rigidbody.position.x, info.point.y, rigidbody.position.z));
			}
			lastGroundHeight = info.point.y;
			return info.point.y;
		}
		// NegativeInfinity signals no ground hit; lastGroundHeight then keeps its earlier value.
		return float.NegativeInfinity;
	}

	public float GetLastGroundHeight()
	{
		return lastGroundHeight;
	}
}
