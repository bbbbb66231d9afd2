/*
 * Holds game-wide timing state in one static TSM instance that the MonoBehaviour recreates on
 * Awake and refreshes every frame. Unity's time scale and fixed step are both derived from TSM's
 * timeScale, so fixedDeltaTime = timeScale × physicsInterpolation, meaning 0.5 speed gives a
 * 0.0075 step. Lock freezes the speed against SetSpeed and Reset, and Pause holds Unity time at 0
 * because Update skips reapplying the scale while paused.
 */
using UnityEngine;
public class TimeSlowManager : MonoBehaviour {
	public const int MISSION_LEVEL = 0;
	public const int SURIVIVAL_MODE = 1;
	float physics = 0.015f;
	
	public class TSM {
		// 0 - Mission Level
		// 1 - Surival Mode
		private int levelType = 0;
		private bool gameStarted = false;
		private bool gameOver = false;
		private float timeScale = 1.0f;
		private bool paused = false;
		private bool locked = false;
		
		public float physicsInterpolation = 0.015f;
		
		public void StartGame () {
			gameStarted = true;
		}
		
		public void EndGame () {
			gameOver = true;
		}
		
		public void SetLevelType (int type) {
			levelType = type;
		}
		
		public int GetLevelType () {
			return levelType;
		}
		
		public bool IsGameOver () {
			return gameOver;
		}
		
		public bool HasGameStarted () {
			return gameStarted;
		}
		
		public void SetSpeed (float speed) {
			if (!locked) {
				timeScale = speed;
			}
		}
		
		public void Continue () {
			paused = false;
			Time.timeScale = timeScale;
			Time.fixedDeltaTime = timeScale * physicsInterpolation;
		}
		
		public void Pause () {
			paused = true;
			Time.timeScale = 0;
		}
		
		public bool IsPaused () {
			return paused;
		}
		
		public void Lock () {
			locked = true;
		}
		
		public void UnLock () {
			locked = false;
		}
		
		public void Reset () {
			if (!locked) {
				timeScale = 1.0f;
				paused = false;
				Time.timeScale = timeScale;
				Time.fixedDeltaTime = timeScale * physicsInterpolation;
			}
		}
		
		public void Update () {
			if (!paused) {
				Time.timeScale = timeScale;
				Time.fixedDeltaTime = timeScale * physicsInterpolation;
			}
		}
	}
	
	static TSM tsm = null;

	void Awake () {
		// Discarding the old instance makes each Awake start from fresh game and level flags.
		tsm = null;
		// -1 is Unity's never-sleep setting.
		Screen.sleepTimeout = -1;
		GetTimeSlowManager().UnLock();
		GetTimeSlowManager().physicsInterpolation = physics;
		GetTimeSlowManager().Reset();
	}
	
	void Update () {
		if (tsm != null) {
			tsm.Update();
		}
	}
	
	public static TSM GetTimeSlowManager () {
		if (tsm == null) {
			tsm = new TSM();
			tsm.Reset();
		}
		return tsm;
	}
}
