/// <summary>
/// Trigger volume that halves the velocity of non-kinematic rigidbodies on entry, spawns a timed
/// splash, and pushes them up while they stay inside. Bodies named "root" get the larger splash and
/// ten times the lift of other bodies.
/// </summary>
public class WaterFloatScript : UnityEngine.MonoBehaviour
{
	
	public UnityEngine.GameObject waterSplash ;
	public UnityEngine.GameObject miniSplash ;
	
	private void  OnTriggerEnter ( UnityEngine.Collider other  ){
		if(other.rigidbody && !other.rigidbody.isKinematic){
			other.rigidbody.velocity *= 0.5f ;
			
			if(waterSplash && other.rigidbody.name == "root"){
				UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(waterSplash , other.rigidbody.position , UnityEngine.Quaternion.identity) , 3.0f) ;
			}else if(miniSplash){
				UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(miniSplash , other.rigidbody.position , UnityEngine.Quaternion.identity) , 2.0f) ;
			}
		}
	}
	
	private void  OnTriggerStay ( UnityEngine.Collider other  ){
		if(other.rigidbody && !other.rigidbody.isKinematic){
			// Lift is 1 at the collider's bounds center and 0 at a distance of extents.y or more,
			// then square-rooted. For example, halfway out gives sqrt(0.5) ≈ 0.71.
			float lift = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Clamp(1.0f - (other.rigidbody.position - collider.bounds.center).magnitude / collider.bounds.extents.y, 0.0f, 1.0f)) ;
			// At 60 fps deltaTime ≈ 0.0167, so velocity is scaled by about 0.92 each frame.
			float floatScale = 1.0f - UnityEngine.Mathf.Max(UnityEngine.Time.deltaTime * 5.0f, 0.0f) ;
			
			other.rigidbody.velocity *= floatScale ;
			
			if(other.rigidbody.name == "root"){
				// The force is multiplied by mass and deltaTime, so the upward push per second
				// does not depend on the body's mass or the frame rate.
				other.rigidbody.AddForce(UnityEngine.Vector3.up * 5000.0f * lift * other.rigidbody.mass * UnityEngine.Time.deltaTime) ;
			}else{
				other.rigidbody.AddForce(UnityEngine.Vector3.up * 500.0f * lift * other.rigidbody.mass * UnityEngine.Time.deltaTime) ;
			}
		}
	}
}
