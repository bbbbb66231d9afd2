/*
 * Shows its own animation while toHit is 50 or more units away on x. Inside that range it shows
 * hitAnim instead and schedules toHit's explosion: the first one after timeToExplode and later
 * ones after timeToExplodeAfter. An explodeAt of -1 means no explosion is pending.
 */
using UnityEngine;

public class MiniMassiveProximityHIt : MonoBehaviour {

	public MiniMassiveBehavior toHit;
	public TextureAtlasAnimation hitAnim;
	
	public float timeToExplode = 8.0f;
	public float timeToExplodeAfter = 6.0f;
	
	private bool first = true;
	private float explodeAt = -1.0f;
	
	void Update () {
		if (explodeAt != -1.0f && Time.time > explodeAt)
		{
			toHit.explode.PlayOnce();
			explodeAt = -1.0f;
		}
		
		if (Mathf.Abs(toHit.transform.position.x - transform.position.x) < 50.0f)
		{
			GetComponent<TextureAtlasAnimation>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			
			if (explodeAt == -1.0f)
			{
				// Example: entering range at 10 seconds sets 18. If still in range after it fires,
				// the next one is scheduled 6 seconds later.
				explodeAt = Time.time + (first ? timeToExplode : timeToExplodeAfter);
				first = false;
			}
			
			hitAnim.enabled = true;
			hitAnim.renderer.enabled = true;
			
		}else{
			GetComponent<TextureAtlasAnimation>().enabled = true;
			GetComponent<MeshRenderer>().enabled = true;
			hitAnim.renderer.enabled = false;
			
			hitAnim.enabled = false;
		}
	}
}
