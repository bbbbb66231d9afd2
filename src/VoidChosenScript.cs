/*
 * Plays an enemy's entrance. Start plays the wind sounds, finds the fly-in title and vignette
 * panels, knocks the player into ragdoll, spawns the void particle and schedules steps on
 * Time.time. Update runs those steps in order. At 0.2s it fills the title with this object's name
 * and sword name and spawns ashes. 2s later it slows time to 0.15, locks it and brings the title
 * in. 0.5s later it dismisses the title, places the enemy 13 units from the player and sets its
 * velocity to 5. 0.45s after that it unlocks and resets time. Game over or destruction hides all
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoidChosenScript : MonoBehaviour {
	public GameObject voidParticle;
	public GameObject ashes;

	public AudioClip[] winds;
	public AudioClip chant;
	private UIInteractivePanel textFlyIn;
	private List<UIInteractivePanel> vinettes = new List<UIInteractivePanel>();
	private GameObject player;
	public bool dontDisplayWeaponName;
	public bool addToProclaim = true;

	private bool shouldFollowInMultiplayer = false;
	private bool doneAnimatingStart = false;
	private bool didStart = false;

	//the two methods below may seem unnesseracy, because in theory
	//you could just check to see if this is null in other scripts,
	//but we instead always want to get this class component so we don't load
	//in one leval to another (happens on some occasions with multiplayer)
	public bool ShouldFollowInMultiplayer() {
		return shouldFollowInMultiplayer;
	}
	
	public bool DoneAnimatingStart() {
		return doneAnimatingStart;
	}

	/// <summary>
	/// Each timestamp stays infinite until scheduled and is set back to infinity once its step
	/// runs, so Update's else-if chain takes one step per frame, in order.
	/// </summary>
	private float spawnAshes = float.PositiveInfinity;
	private float timeSlow = float.PositiveInfinity;
	private float fadeOut = float.PositiveInfinity;
	private float realTime = float.PositiveInfinity;

	public bool useVignettes = true;

	void Start() {
		chantAt = Time.time + 2;
		foreach (AudioClip clip in winds) {
			if (audio && clip) {
				audio.PlayOneShot(clip);
			}
		}
		GameObject textFlyIn = GameObject.FindGameObjectWithTag("VoidChosenFlyIn");
		if (textFlyIn) {
			this.textFlyIn = textFlyIn.GetComponent<UIInteractivePanel>();
		}

		if (useVignettes) {
			foreach (GameObject gameVignettes in GameObject.FindGameObjectsWithTag("VoidChosenVinette")) {
				foreach (UIInteractivePanel panel in gameVignettes.GetComponentsInChildren<UIInteractivePanel>()) {
					vinettes.Add(panel);
				}
			}
		}

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player) {
			this.player = player;
			player.GetComponent<MovementScript>().SetVelocity(-10);
			player.GetComponentInChildren<UpperBodyPhysics>().StartNewAnimation(UpperBodyPhysics.RAGDOLL, 2, true);
		}
		// The void particle spawns 12 units along the inverse-mapped back direction plus 4 on
		// world back, and is destroyed after 8s.
		GameObject particleObject = (GameObject) Instantiate(voidParticle, transform.position + 12 * transform.InverseTransformDirection(Vector3.back) + Vector3.back * 4, Quaternion.LookRotation(transform.InverseTransformDirection(Vector3.left)));
		Destroy(particleObject, 8);

		spawnAshes = Time.time + 0.2f;

		foreach (UIInteractivePanel panel in vinettes) {
			panel.renderer.enabled = true;
			panel.BringIn();
		}

		if (addToProclaim && TimeSlowManager.GetTimeSlowManager().GetLevelType() == TimeSlowManager.SURIVIVAL_MODE) {
			// In survival mode the survival-mode script is told when this enemy dies.
			GetComponent<HealthScript>().AddDeathListener(FindObjectOfType(typeof(SetSurvivalModeScript)) as SetSurvivalModeScript);
		}
	}

	/// <summary>
	/// Replaces the player with ply and applies the same knock-back Start gives.
	/// </summary>
	public void SetPlayer(GameObject ply) {
		this.player = ply;
		player.GetComponent<MovementScript>().SetVelocity(-10);
		player.GetComponentInChildren<UpperBodyPhysics>().StartNewAnimation(UpperBodyPhysics.RAGDOLL, 2, true);
	}
	private float chantAt = float.PositiveInfinity;

	void Update() {
		// Nothing runs until a player is set, either by tag in Start or by SetPlayer.
		if (!player) {
			return;
		}
		if (TimeSlowManager.GetTimeSlowManager().IsGameOver()) {
			DismissAll();
		}
		if (Time.time > chantAt && chant && audio) {
			audio.PlayOneShot(chant);
			chantAt = float.PositiveInfinity;
		}
		// The enemy is held still until the fade-out step sets didStart.
		if (!didStart) {
			GetComponent<MovementScript>().SetVelocity(0);
		}
		if (Time.time > spawnAshes) {
			spawnAshes = float.PositiveInfinity;
			// Needs the VoidChosenFlyIn tagged panel found in Start.
			foreach (SpriteText text in textFlyIn.GetComponentsInChildren<SpriteText>()) {
				text.renderer.enabled = true;
				// Child texts are filled by name; WielderOf is hidden together with the weapon
				// name.
				if (text.name == "EnemyName") {
					text.Text = gameObject.name;
				} else if (text.name == "WeaponName") {
					text.Text = dontDisplayWeaponName?"":GetComponentInChildren<SwordFollowerScript>().sword.name;
				} else if (dontDisplayWeaponName && text.name == "WielderOf") {
					text.renderer.enabled = false;
				}
			}
			if (ashes) {
				GameObject ash = (GameObject) Instantiate(ashes, transform.position + 4 * Vector3.left, Quaternion.identity);
				Destroy(ash, 5f);
			}
			timeSlow = Time.time + 2;
		} else if (Time.time > timeSlow) {
			timeSlow = float.PositiveInfinity;
			fadeOut = Time.time + 0.5f;
			TimeSlowManager.GetTimeSlowManager().SetSpeed(0.15f);
			TimeSlowManager.GetTimeSlowManager().Lock();
			textFlyIn.BringIn();
		} else if (Time.time > fadeOut) {
			fadeOut = float.PositiveInfinity;
			didStart = true;
			realTime = Time.time + 0.45f;
			textFlyIn.Dismiss();
			// From here VersusFollow includes this enemy.
			shouldFollowInMultiplayer = true;
			GetComponent<MovementScript>().SetVelocity(5);
			transform.position = player.transform.position + player.transform.InverseTransformDirection(Vector3.back) * 13;
		} else if (Time.time > realTime) {
			doneAnimatingStart = true;
			realTime = float.PositiveInfinity;
			TimeSlowManager.GetTimeSlowManager().UnLock();
			TimeSlowManager.GetTimeSlowManager().Reset();
		}

	}

	/// <summary>
	/// Called at game over and again from OnDestroy; the null checks let it run after panels are
	/// gone.
	/// </summary>
	private void DismissAll() {
		if (textFlyIn) {
			foreach (SpriteText text in textFlyIn.GetComponentsInChildren<SpriteText>()) {
				if (text) {
					text.renderer.enabled = false;
				}
			}
		}
		foreach (UIInteractivePanel panel in vinettes) {
			if (panel) {
				panel.renderer.enabled = false;
				panel.Dismiss();
			}
		}
		Destroy(this);
	}
	void OnDestroy() {
		DismissAll();
	}
}
