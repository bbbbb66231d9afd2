using UnityEngine;

public class ProjectilePointInMovement : MonoBehaviour {
	public Rigidbody body;

	// Update is called once per frame
	void Update () {
		// Skipped at zero velocity, because LookRotation needs a direction. The -90 degree X turn
		// aims the model's up axis along the flight path.
		if (body.velocity.sqrMagnitude > 0)
			transform.rotation = Quaternion.LookRotation(body.velocity)*Quaternion.Euler(-90,0,0);
	}
}
