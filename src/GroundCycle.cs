/*
 * Each LateUpdate checks the player's x against two ground pieces and two fallback markers. The
 * flag one picks which pair is in use. When the player passes the watched piece, the other piece
 * moves 2 units toward negative local x and the flag flips. Otherwise the player's x is clamped up
 * to that pair's fallback marker.
 */
using UnityEngine;

public class GroundCycle : MonoBehaviour 
{
	public GameObject ground1;
	public GameObject ground2;
	
	public GameObject fallback1;
	public GameObject fallback2;
	
	GameObject player;
	
	bool one = true;
	
	void LateUpdate()
	{
		// Looked up by tag and cached, so the search runs again only while the cache is empty.
		if (!player)
			player = GameObject.FindGameObjectWithTag("Player");
		
		if (one)
		{
			if (player.transform.position.x > ground2.transform.position.x)
			{
				one = false;
				ground1.transform.localPosition -= 2 * Vector3.right;
			}
			if (player.transform.position.x < ground2.transform.position.x)
			{
				if (player.transform.position.x < fallback1.transform.position.x)
				{
					player.transform.position = new Vector3(fallback1.transform.position.x, player.transform.position.y, player.transform.position.z);
				}
			}
		}
		else
		{
			if (player.transform.position.x > ground1.transform.position.x)
			{
				one = true;
				ground2.transform.localPosition -= 2 * Vector3.right;
			}
			if (player.transform.position.x < ground1.transform.position.x)
			{
				if (player.transform.position.x < fallback2.transform.position.x)
				{
					player.transform.position = new Vector3(fallback2.transform.position.x, player.transform.position.y, player.transform.position.z);
				}
			}
		}
	}
}
