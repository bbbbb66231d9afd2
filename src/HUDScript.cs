/*
 * Records the start time and x position when it starts. It can also find the nearest living
 * HealthScript within a given distance, skipping the one on this object's own transform.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {
	public Texture2D healthBackgroundTexture;
	public Texture2D healthTexture;
	public GUIStyle nameStyle;
	public GUIStyle healthStyle;
	
	private float startX;
	
	private int pos;
	private float startTime;
	private float[] fps = new float[10];
	// Use this for initialization
	void Start () {
		startTime = Time.time;
		startX = transform.position.x;
	}
	
	/// <summary>
	/// Returns null when nothing lies strictly closer than maxDist; on a tie, the first one found
	/// is kept.
	/// </summary>
	HealthScript GetClosestEnemy(float maxDist) {
		float closestDistance = maxDist;
		HealthScript closestEnemy = null;
		
        foreach(HealthScript o in FindSceneObjectsOfType(typeof(HealthScript)))
        {
            if (o.transform == transform || o.IsDead()) continue;

			float dist = (o.transform.position - transform.position).magnitude;
			if(dist < closestDistance) {
				closestDistance = dist;
				closestEnemy = o;
			}
		}
		return closestEnemy;
	}
}
