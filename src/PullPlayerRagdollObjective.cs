/*
 * Objective that drags the player's ragdoll and the prePull bodies toward pointToApproach. It
 * deactivates itself on its first LateUpdate, so nothing happens until it is activated again. Once
 * active, FixedUpdate waits delayPull seconds, knocks the player into a ragdoll and then applies
 * capped pulling forces each physics step under locked slow time. It completes once a pulled body
 * has come within distanceToActivate of the point, provided the ragdoll exists and the object is
 * active.
 */
using UnityEngine;

public class PullPlayerRagdollObjective : BasicObjective {
	
	public Transform pointToApproach;
	public float distanceToActivate, delayPull;
	public HealthScript ply;
	public Rigidbody[] prePull;
	public GameObject emissary;
	
	private RagdollScript playerRagdoll;
	private bool achievedDistance;
	private bool firstTime = true;
	private float pullAt = Mathf.Infinity;
	
	public override bool Completed () {
		return playerRagdoll && playerRagdoll.torso && gameObject.active && achievedDistance;
	}
	
	private void FixedUpdate () {
		if (!firstTime && gameObject.active) {
			// The first active step only starts the delay timer.
			if (pullAt == Mathf.Infinity) {
				pullAt = Time.time + delayPull;
			} else if (Time.time > pullAt && ply) {
				// The ragdoll is created once, and only from a living player; it is then marked as
				// not the player.
				if (!playerRagdoll && !ply.IsDead ()) {
					ply.CancelOutro ();
					playerRagdoll = ply.Hit (Mathf.Infinity, 0, 0);
					playerRagdoll.player = false;
				}
				if (playerRagdoll && playerRagdoll.torso) {
					Vector3 desiredDir = pointToApproach.transform.position - playerRagdoll.torso.rigidbody.position;
					// Together these lines reduce to (d/dt - v)/dt. For example, d = 1, dt = 0.02
					// and v = 0 give 2500, but the force is capped at 50 per unit of mass and the
					// speed afterwards at 15.
					Vector3 desiredVelocity = 2 * desiredDir / Time.deltaTime - playerRagdoll.torso.rigidbody.velocity;
					Vector3 deltaVelocity = (desiredVelocity - playerRagdoll.torso.rigidbody.velocity) / Time.deltaTime / 2;
					float force = Mathf.Min (deltaVelocity.magnitude, 50);
					if (desiredDir.magnitude < distanceToActivate) {
						achievedDistance = true;
					}
					playerRagdoll.torso.AddForce (playerRagdoll.torso.mass * deltaVelocity.normalized * force);
					playerRagdoll.torso.velocity = playerRagdoll.torso.velocity.normalized * Mathf.Min (playerRagdoll.torso.velocity.magnitude, 15);
				}
			}
			// Runs from the moment the timer is set, so during the delay too. The emissary rises,
			// and time is held at 0.125 by unlocking, setting and relocking every step. The
			// prePull bodies lose their animation and are pulled the same way.
			if (pullAt != Mathf.Infinity) {
				if (emissary) {
					emissary.transform.localPosition = Vector3.Lerp (emissary.transform.localPosition, new Vector3(0, 10, 0), Time.deltaTime * 3);
				}
				TimeSlowManager.GetTimeSlowManager().UnLock ();
				TimeSlowManager.GetTimeSlowManager().SetSpeed (0.125f);
				TimeSlowManager.GetTimeSlowManager().Lock ();
				foreach (Rigidbody body in prePull) {
					if (body.gameObject.animation) {
						body.gameObject.animation.Stop ();
					}
					body.isKinematic = false;
					Vector3 desiredDir = pointToApproach.transform.position - body.position;
					Vector3 desiredVelocity = 2 * desiredDir / Time.deltaTime - body.velocity;
					Vector3 deltaVelocity = (desiredVelocity - body.velocity) / Time.deltaTime / 2;
					float force = Mathf.Min (deltaVelocity.magnitude, 50);
					if (desiredDir.magnitude < distanceToActivate) {
						achievedDistance = true;
					}
					body.AddForce (body.mass * deltaVelocity.normalized * force);
					body.velocity = body.velocity.normalized * Mathf.Min (body.velocity.magnitude, 15);
				}
			}
		}
	}
	
	private void LateUpdate () {
		if (firstTime) {
			// Deactivated after the first frame, so the objective waits until it is activated
			// elsewhere.
			gameObject.SetActiveRecursively (false);
			firstTime = false;
		}
	}
}
