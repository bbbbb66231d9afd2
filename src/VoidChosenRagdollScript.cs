/*
 * Plays a timed death sequence for the ragdoll. Start turns gravity off, plays the explosion
 * particles, and slows time to 0.2 and locks it. The torso is launched on the second physics step.
 * The blast step gives the player 10 health with particles on every bone in survival mode, shakes
 * the camera, plays the sound and removes the gashes. It also drops speed to 0.1 and blows the
 * toExplode bodies apart.
 */
using UnityEngine;

public class VoidChosenRagdollScript : MonoBehaviour {
	public ParticleSystem explode;
	public GameObject[] gashes;
	private float startedAt = 0;
	public Rigidbody[] toExplode;
	public AudioClip explodeSound;
	public ParticleEmitter playerAppearEmitter;
	/// <summary>
	/// Counts physics steps up to 3, so the launch at count 2 happens once.
	/// </summary>
	private int start = 0;

	private int state = 0;
	void Start () {
		Rigidbody[] ourBody = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody part in ourBody) {
			part.useGravity = false;
		}
		explode.Play();
		startedAt = Time.time;
		TimeSlowManager.GetTimeSlowManager().SetSpeed(0.2f);
		TimeSlowManager.GetTimeSlowManager().Lock();

	}

	void FixedUpdate() {
		if (start < 3) {
			start++;
		}
		if (start == 2) {
			GetComponent<RagdollScript>().torso.velocity = Vector3.zero;
			// Forward force plus an up-and-left force, in directions mapped through this
			// transform's inverse.
			GetComponent<RagdollScript>().torso.AddForce((transform.InverseTransformDirection(Vector3.forward)) * 80000 + (transform.InverseTransformDirection(Vector3.up) + transform.InverseTransformDirection(Vector3.left)) * 16000);
		}
		// After 1s normal speed returns, once. The 0.4s step moves state to 1, and the 0.5s step
		// runs the blast only once because it increments state.
		if (state == 2 && Time.time > startedAt + 1f) {
			state++;
			TimeSlowManager.GetTimeSlowManager().UnLock();
			TimeSlowManager.GetTimeSlowManager().Reset();
		}else if (state == 1 && Time.time > startedAt + 0.5f) {
			//add players health
			if (TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if (player) {
					player.GetComponent<HealthScript>().AddHealth(10);
					SkinnedMeshRenderer skin = player.GetComponent<HealthScript>().skin;
					if (skin) {
						foreach (Transform t in skin.bones) {
							GameObject eParticle = (GameObject) Instantiate(playerAppearEmitter.gameObject, t.position, Quaternion.identity);
							eParticle.transform.parent = t.transform;
							Destroy(eParticle, 5f);
						}
					}
				}
			}
			//it just blew up, in-game
			Camera.mainCamera.GetComponent<CameraShake>().Shake(0.1f, 1);
			audio.PlayOneShot(explodeSound);
			foreach (GameObject gash in gashes) {
				if (gash) {
					Destroy(gash);
				}
			}
			state++;
			// Releases the lock taken in Start to set 0.1, then locks again until the 1s step
			// unlocks it.
			TimeSlowManager.GetTimeSlowManager().UnLock();
			TimeSlowManager.GetTimeSlowManager().SetSpeed(0.1f);
			TimeSlowManager.GetTimeSlowManager().Lock();
			foreach (Rigidbody part in toExplode) {
				// Moves each part to the Default layer, makes it non-kinematic and gives it
				// gravity, so the explosion within radius 10 of the torso throws it.
				part.gameObject.layer = LayerMask.NameToLayer("Default");
				part.isKinematic = false;
				part.useGravity = true;
				part.AddExplosionForce(50000f, GetComponent<RagdollScript>().torso.transform.position, 10);
			}
			GetComponent<RagdollScript>().torso.AddForce(new Vector3(0.2f,1,1)*80000);
		} else if ( state == 0 && Time.time > startedAt + 0.4f) {
			state++;
		}
	}
}
