/*
 * Runs one mission in a level that can hold several. Only the mission whose number matches the
 * saved currentMission starts; the others deactivate themselves. While it runs, Update activates
 * spawn points one at a time in array order, updates the progress bar and checks every objective
 * each frame. When all are complete, it plays the success sound and slows time. Half a second
 * later it advances the stored lastMission and brings in the player's outro.
 */
using UnityEngine;

public class MissionScript : PathNode {
	public int missionNumber;
	public SpawnPointScript[] spawnPoints;
	public BasicObjective[] objectives;
	private GameObject player;
	private bool started, done;
	public AudioClip succeedSound;
	public BookDescriptor book;
	public bool changeAmbientColor;
	public Color ambientColor;
	public bool deactivatePlayerCameraHeightMovement;
	public LevelProgress progress;
	
	public bool allowCameraMove = true, allowScreenBlur = true;
	
	public bool setGravity;
	public Vector3 gravity;
	
	private PlayerScript playerScript;
	private float doneAt = -1;
	/// <summary>
	/// Index of the spawn point activated last; spawn points before it are never revisited.
	/// </summary>
	private float maxActivated = -1;
		
	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey ("currentMission")) {
			// With no saved mission, mission 3 is treated as the current one.
			PlayerPrefs.SetInt ("currentMission", 3);
		}
		player = GameObject.FindGameObjectWithTag("Player");
		if (deactivatePlayerCameraHeightMovement) {
			player.GetComponentInChildren<MainPlayerCameraScript>().enabled = false;
		}
		if (PlayerPrefs.GetInt ("currentMission") == missionNumber) {
			StartMission ();
		} else {
			gameObject.SetActiveRecursively (false);
		}
	}
	
	private void StartMission () {
		TimeSlowManager.GetTimeSlowManager().SetLevelType(TimeSlowManager.MISSION_LEVEL);
		if (setGravity) {
			Physics.gravity = gravity;
		}
		if (!allowCameraMove) {
			MainPlayerCameraScript cameraScript = Camera.mainCamera.GetComponent<MainPlayerCameraScript>();
			if (cameraScript) {
				cameraScript.canMoveCamera = false;
			}
		}
		started = true;
		if (changeAmbientColor) {
			RenderSettings.ambientLight = ambientColor;
		}
		gameObject.SetActiveRecursively (true);
		// With a path, the player is placed on it at this node's curve position. Without one, only
		// the player's x is moved to this object's x.
		if (GetPath()) {
			player.GetComponent<MovementScript>().SetPath (GetPath(), GetNodeCurvePosition ());
		} else {
			Vector3 position = player.transform.position;
			position.x = transform.position.x;
			player.transform.position = position;
		}
		
		Camera.mainCamera.transform.localPosition = Vector3.zero;
		Camera.mainCamera.transform.localRotation = Quaternion.identity;
	}
	
	// Update is called once per frame
	void Update () {
		// Done once: PlayerScript is cached on the first Update, the xp boost is hidden and
		// mission scoring starts at that point.
		if (!playerScript) {
			playerScript = player.GetComponent<PlayerScript>();
			playerScript.xpboost.SetActiveRecursively(false);
			player.gameObject.GetComponent<PlayerStats>().MissionScoring();
		}
		playerScript.xpboost.GetComponent<XPBooster>().scoreText.gameObject.SetActiveRecursively(false);
		if (progress) {
			// Progress is the share of the distance from this object to the last objective that
			// the player has covered. Mission at x 0, last objective at 100 and player at 25 give
			// 1 - 75/100 = 0.25. Objectives must not be empty here.
			float lengthProgress = objectives[objectives.Length - 1].transform.position.x - transform.position.x;
			float offsetProgress = objectives[objectives.Length - 1].transform.position.x - player.transform.position.x;
			progress.SetProgress (1 - (offsetProgress / lengthProgress));
		}
		// doneAt is positive only after every objective has completed. From then on, objectives
		// and spawn points are no longer checked.
		if (doneAt > 0) {
			if (done) {
				return;
			}
			if (Time.time > doneAt) {
				Camera.mainCamera.audio.volume = 1;
				int last = JCloudData.GetIntMax ("lastMission", 1);
				// Only finishing the highest recorded mission raises lastMission, so replaying an
				// older mission leaves it unchanged.
				if (missionNumber == last) {
					JCloudData.SetInt ("lastMission", last + 1);
				}
				done = true;
				player.GetComponent<PlayerScript>().BringInOutro(true);
			}
		} else {
			
			bool stillActive = false;
			// Only the first non-depleted spawn point at or after maxActivated is active, and only
			// while this is the current mission; the points after it stay off. Example: point 0
			// depleted and point 1 not gives 0 off, 1 on, 2 and later off, and maxActivated 1.
			for (int i = 0; i < spawnPoints.Length; i++) {
				if (i < maxActivated) {
					continue;
				}
				SpawnPointScript point = spawnPoints[i];
				if (stillActive) {
					point.active = false;
				} else if (!point.Depleted ()) {
					point.active = PlayerPrefs.GetInt ("currentMission") == missionNumber;
					maxActivated = i;
					stillActive = true;
				} else {
					point.active = false;
				}
			}
			if (PlayerPrefs.GetInt ("currentMission") != missionNumber) {
				return;
			}
			// Starts lazily if Start did not start the mission.
			if (!started) {
				StartMission ();
			}
			
			bool allCompleted = true;
			foreach (BasicObjective obj in objectives) {
				// The && stops calling Completed after the first incomplete objective.
				allCompleted = allCompleted && obj.Completed ();
			}
			if (allCompleted) {
				Camera.mainCamera.audio.Stop ();
				if (succeedSound) {
					Camera.mainCamera.audio.PlayOneShot (succeedSound);
				}
				// Sets the timer for the done branch above; time stays slowed in the meantime.
				doneAt = Time.time + 0.5f;
				TimeSlowManager.GetTimeSlowManager().SetSpeed (0.25f);
			}
		}
	}
}
