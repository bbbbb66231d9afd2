/*
 * Starts the named child whale animations at a random phase. Then, whenever the dive animation
 * stops, it moves this object to a random x and heading and replays the dive. Half the dives use
 * the nMinX..nMinY range facing 170 to 190 degrees, and the rest use minX..maxX facing -10 to 10
 * degrees.
 */
using UnityEngine;

public class SpaceWhaleSpawner : MonoBehaviour 
{
	void Start()
	{
		foreach (Animation anim in GetComponentsInChildren<Animation>())
		{
			if (anim.gameObject.name == "spacewhale2" || anim.gameObject.name == "spacewhale_move")
			{
				float random = Random.value;
				foreach (AnimationState state in anim)
				{
					state.normalizedTime = random;
				}
			}
		}
	}
	
	void Update () 
	{
		if (!whaleDive.isPlaying)
		{
			// should dive
			
			bool side = (Random.value < 0.5f);
			Vector3 pos = new Vector3(0, 1036.948f, 1739.843f);
			if (side)
			{
				pos.x = Random.value * (nMinY - nMinX) + nMinX;
			}
			else
			{
				pos.x = Random.value * (maxX - minX) + minX;
			}
			float angle = Random.value * 20;
			if (side)
			{
				angle += 170;
			}
			else
			{
				angle -= 10;
			}
			transform.localPosition = pos;
			transform.localRotation = Quaternion.Euler(0, angle, 0);
			whaleDive.Play();
		}
	}
	
	public float minX;
	public float maxX;
	
	public float nMinX;
	public float nMinY;
	
	public Animation whaleDive;
}
