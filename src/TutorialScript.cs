/*
 * Runs the tutorial as a state machine polled every frame. Text-and-picture panels come in with
 * game time frozen and are dismissed by a fresh touch or key press. Then each move is unlocked in
 * turn on the player's SelectStrikeScript: downswing, upswing, spin, parry, power and a final
 * fight. Progress counts hits, parries or power use on the one enemy spawned by spawnTutorialDude.
 * currentStrike is copied every frame onto that enemy's TutorialWarShadeScript so it reacts to the
 * move being taught. Each lesson passes through STRIKES, STRIKES_OUT and STRIKE, and a finished
 * lesson raises currentStrike and goes back to STRIKES.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	/// <summary>
	/// Tutorial phases in the order state passes through them. TransitionIn and TransitionOut each
	/// add one, and a finished lesson jumps from STRIKE back to STRIKES.
	/// </summary>
	private const int INIT = 0;
	private const int END_INIT = 1;
	private const int START = 2;
	private const int RUN = 3;
	private const int STRIKES = 4;
	private const int STRIKES_OUT = 5;
	private const int STRIKE = 6;

	/// <summary>
	/// Lesson indices held in currentStrike; TutorialWarShadeScript switches on these same values.
	/// </summary>
	public const int DOWN = 0;
	public const int UP = 1;
	public const int SPIN = 2;
	public const int BLOCK = 3;
	public const int POWER = 4;
	public const int DEFEAT = 5;

	public UIInteractivePanel left;
	public UIInteractivePanel right;
	public SpriteText leftT;
	public SpriteText rightT;
	public Transform runInstructions;
	public SelectStrikeScript playerStrike;
	public GameObject powerButton;
	public SpawnPointScript spawnTutorialDude;
	public GameObject[] healthBars;

	public GameObject[] slashes;

	public Texture[] rightTextures;
	public Texture[] leftTextures;
	public string[] rightText;
	public string[] leftText;

	public SpriteText progressText;
	public TutorialProgressButtons progressButtons;

	private int state = 0;
	/// <summary>
	/// Seconds since timeStart at which the current phase began.
	/// </summary>
	private float stateStart = 0;
	/// <summary>
	/// Whether input was already held when a panel came in; that held press must be released before
	/// a new press can dismiss the panel.
	/// </summary>
	private bool pressingAtStart = false;
	private int currentStrike = 0;
	private int hitsLeft;
	private float timeStart;
	/// <summary>
	/// Swipe ID of the last counted parry, so that one swipe counts only once.
	/// </summary>
	private int lastBlockedStrike = -1;
	/// <summary>
	/// Marker for the power lesson: infinity before use, -1 once the power has been spent, then the
	/// time to finish once magma is found on the enemy.
	/// </summary>
	private float usedPower = float.PositiveInfinity;

	/// <summary>
	/// Sets the tutorial's mission and weapon prefs, locks every move, and hides the power button
	/// and health bars until their lessons turn them on.
	/// </summary>
	void Awake() {
		PlayerPrefs.SetInt("currentMission", 1);
		JCloudData.SetInt("weaponUnlock3", 0);
		PlayerPrefs.SetInt("equippedWeapon", 3);
		timeStart = Time.realtimeSinceStartup;
		playerStrike.SetUp(false);
		playerStrike.SetDown(false);
		playerStrike.SetSpin(false);
		playerStrike.SetPower(false);
		playerStrike.SetBlock(false);
		powerButton.SetActiveRecursively(false);
		foreach (GameObject barGo in healthBars) {
			barGo.GetComponentInChildren<HealthBarScript>().deleteOnStart = false;
			barGo.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// Freezes game time, shows the panels for this phase and advances state; a panel whose texture
	/// entry is empty stays hidden.
	/// </summary>
	private void TransitionIn(bool pressing) {
		stateStart = Time.realtimeSinceStartup - timeStart;
		pressingAtStart = pressing;
		TimeSlowManager.GetTimeSlowManager().SetSpeed(0);
		// Panel index: state 0 gives 0, state 2 gives 1, and state 4 gives 2 plus the lesson, e.g.
		// 4 for the spin lesson (4/2+2).
		int textIndex = state / 2 + currentStrike;
		Texture leftTexture = leftTextures[textIndex];
		if (leftTexture) {
			left.renderer.material.mainTexture = leftTexture;
			leftT.Text = leftText[textIndex];
			left.BringIn();
		}
		Texture rightTexture = rightTextures[textIndex];
		if (rightTexture) {
			right.renderer.material.mainTexture = rightTexture;
			rightT.Text = rightText[textIndex];
			right.BringIn();
		}
		state++;
	}
	/// <summary>
	/// Returns true only when a new press arrives. If input was held at TransitionIn, the first
	/// release just clears pressingAtStart. On success it advances state, restores speed 1 and
	/// dismisses both panels.
	/// </summary>
	private bool TransitionOut(bool pressing) {
		if (pressingAtStart && !pressing) {
			pressingAtStart = false;
		} else if (!pressingAtStart && pressing) {
			state++;
			TimeSlowManager.GetTimeSlowManager().SetSpeed(1);
			left.Dismiss();
			right.Dismiss();
			return true;
		}
		return false;
	}
	void Update () {
		// Real time since Awake, so the waits below keep running while game speed is 0.
		float time = Time.realtimeSinceStartup - timeStart;
		HealthScript strikeDude = null;
		if (spawnTutorialDude.active &&
		    spawnTutorialDude.GetSpawnedObjects().Count > 0) {
			GameObject strikeGo = spawnTutorialDude.GetSpawnedObjects()[0];
			if (strikeGo) {
				strikeDude = strikeGo.GetComponent<HealthScript>();
			}
		}
		if (strikeDude != null) {
			// Tells the enemy which lesson is active and keeps it from bleeding.
			strikeDude.GetComponentInChildren<TutorialWarShadeScript>().currentState = currentStrike;
			strikeDude.DoNotBleed();
		}

		// A held touch counts as pressed on every frame, which is why the exits wait for a release
		// first.
		bool wasPressed = (Input.touchCount > 0 || Input.anyKeyDown);
		switch (state) {
		case INIT:
			if (time > 2) {
				TransitionIn(wasPressed);
			}
			break;
		case END_INIT:
			if (time - stateStart > 1f) {
				TransitionOut(wasPressed);
			}
			break;
		case START:
			// Moves on once the player is past the runInstructions marker on x.
			if (runInstructions.transform.position.x <
			    playerStrike.gameObject.transform.position.x) {
				TransitionIn(wasPressed);
			}
			break;
		case RUN:
			if (time - stateStart > 2f) {
				// Uses the same press rule as TransitionOut, but game speed stays 0 and stateStart
				// restarts, so STRIKES waits 0.75s from here.
				if (pressingAtStart && !wasPressed) {
					pressingAtStart = false;
				} else if (!pressingAtStart && wasPressed) {
					state++;
					left.Dismiss();
					right.Dismiss();
					stateStart = time;
					pressingAtStart = wasPressed;
				}
			}
			break;
		case STRIKES:
			if (time - stateStart > 0.75f) {
				TransitionIn(wasPressed);
				// The spin lesson needs 6 hits; the others need 3.
				hitsLeft = currentStrike==SPIN?6:3;
			}
			break;
		case STRIKES_OUT:
			if (time - stateStart > 2) {
				GameObject slash = null;
				// Only the first four lessons have a slash picture; POWER and DEFEAT leave slash
				// null and show none.
				switch (currentStrike) {
				case DOWN:
					slash = slashes[0];
					break;
				case UP:
					slash = slashes[1];
					break;
				case SPIN:
					slash = slashes[2];
					break;
				case BLOCK:
					slash = slashes[3];
					break;
				}
				if (slash != null) {
					foreach (GameObject slashObj in slashes) {
						slashObj.SetActiveRecursively(slashObj == slash);
					}
				}
			}
			// After 2.5s and a fresh press, hides the slashes, activates the spawner and unlocks
			// the move just taught.
			if (time - stateStart > 2.5f && TransitionOut(wasPressed)) {
				foreach (GameObject slash in slashes) {
					slash.SetActiveRecursively(false);
				}
				spawnTutorialDude.active = true;
				switch (currentStrike) {
				case DOWN:
					playerStrike.SetDown(true);
					progressButtons.ResetButtons(3);
					progressText.Text = "Downswing";
					break;
				case UP:
					playerStrike.SetUp(true);
					progressButtons.ResetButtons(3);
					progressText.Text = "Upswing";
					break;
				case SPIN:
					playerStrike.SetSpin(true);
					progressButtons.ResetButtons(3);
					progressText.Text = "Spinning Slash";
					break;
				case BLOCK:
					playerStrike.SetBlock(true);
					progressButtons.ResetButtons(3);
					progressText.Text = "Parry";
					break;
				case POWER:
					progressButtons.ResetButtons(1);
					progressText.Text = "Power";
					playerStrike.SetPower(true);
					powerButton.SetActiveRecursively(true);
					// Sets the sword power's coolDown to 5 for the lesson.
					playerStrike.powerButton.powerSelect.sword.power.coolDown = 5;
					break;
				case DEFEAT:
					progressText.Text = "";
					// Clears every magma stick and spray left from the power lesson and makes
					// power usable at once. It also gives the enemy 40 health and shows the health
					// bars for the final fight.
					MagmaStickScript[] objs = (MagmaStickScript[])FindObjectsOfType(typeof(MagmaStickScript));
					foreach(MagmaStickScript obj in objs) {
						Destroy(obj.gameObject);
					}
					playerStrike.powerButton.timeToUse = 0;
					Destroy(FindObjectOfType(typeof(MagmaSpray)));
					strikeDude.health = 40;
					foreach (GameObject barGo in healthBars) {
						barGo.SetActiveRecursively(true);
					}
					strikeDude.ResetMaxHealth();
					break;
				}
			}
			break;
		case STRIKE:
			if (currentStrike == BLOCK) {
				UpperBodyPhysics heroAnim = playerStrike.gameObject.GetComponentInChildren<UpperBodyPhysics>();
				UpperBodyPhysics shadeAnim = strikeDude.gameObject.GetComponentInChildren<UpperBodyPhysics>();
				int heroSwipe = playerStrike.gameObject.GetComponentInChildren<SwordFollowerScript>().GetSwipeID();
				// Counts a parry when a new hero swipe is in animation 2 while the enemy is past
				// half of animation 3. lastBlockedStrike keeps one swipe from counting on several
				// frames.
				if (heroSwipe != lastBlockedStrike && heroAnim.GetAnimation() == 2 && shadeAnim.GetAnimation() == 3 && shadeAnim.GetAnimationTime() > 0.5f) {
					lastBlockedStrike = heroSwipe;
					hitsLeft--;
					// After the first parry hitsLeft is 2, so 3-2 marks 1 of 3 done.
					progressButtons.SetCompleted(3-hitsLeft, 3);
					if (hitsLeft <= 0){
						currentStrike++;
						state = STRIKES;
					}
				}
			} else if (currentStrike == POWER) {
				// Infinity is never passed and -1 is excluded, so this fires only after magma was
				// seen and 2 more seconds went by.
				if (usedPower != -1 && Time.time > usedPower){
					currentStrike++;
					state = STRIKES;
				} else if (!playerStrike.powerButton.PowerReady() && usedPower == float.PositiveInfinity){
					usedPower = -1;
				} else if (usedPower == -1) {
					// Only the first magma stick matters; if none is found, usedPower stays -1 and
					// is checked again next frame.
					foreach (MagmaStickScript magma in strikeDude.gameObject.GetComponentsInChildren<MagmaStickScript>()) {
						usedPower = Time.time + 2;
						break;
					}
					if (usedPower != -1) {
						progressButtons.SetCompleted(1,1);
					}
				}
			} else if (currentStrike == DEFEAT) {
				// The final fight has no exit condition here; the progress buttons stay cleared.
				progressButtons.ResetButtons(0);
			} else {
				// Health is refilled after every hit, so each drop below max is one hit. hitsPerStep
				// halves progress for the six-hit spin: 6 hits left gives 0, 2 left gives 2.
				if (strikeDude && strikeDude.health < strikeDude.GetMaxHealth()) {
					strikeDude.health = strikeDude.GetMaxHealth();
					hitsLeft--;
					float hitsPerStep = currentStrike==SPIN?2:1;
					progressButtons.SetCompleted((int)(3-hitsLeft/hitsPerStep),3);
					if (hitsLeft <= 0){
						currentStrike++;
						state = STRIKES;
					}
				}
			}
			break;
		}
	}
}
