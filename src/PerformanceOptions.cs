using UnityEngine;

/*
 * Performance Options:
 * 
 * Enables/disables performance settings to change the experience per device. Attach this to a game object with a unique name in the scene and call the method below whenever the performance setting changes.
 * 
 * Attach PerformanceSetting script to an object. Choose the option you want to change when the level changes and add it. 
 * 
 * PerformanceToggleScript will enable/disable any script during that performance change.
 * 
 * */
public class PerformanceOptions : MonoBehaviour  {
	public const int iPhone1G =			0;
	public const int iPhone3G =			1;
	public const int iPhone3GS =		2;
	public const int iPhone4 =			3;
	public const int iPhone4Verizon =	4;
	public const int iPhone4Verizon2 =	5;
	public const int iPodTouch1G =		6;
	public const int iPodTouch2G =		7;
	public const int iPodTouch3G =		8;
	public const int iPodTouch4G =		9;
	public const int iPad =				10;
	public const int iPad3G =			11;
	
	public const int LOW_PERFORMANCE = 0;
	public const int HIGH_PERFORMANCE = 1;
	
	public float ragdollTime = 4;
	public float objectTime = 5;
	private int numPerformanceSettings = 2;
	
	private int currentPerformanceLevel = -1;
	
	private void Awake() {
		PlayerPrefs.DeleteKey("performanceSetting");
		int performanceLevel = GetPerformanceLevel();
		SetPerformanceLevel(performanceLevel);
	}

	public void SetPerformanceLevel(int performanceLevel) {
		currentPerformanceLevel = performanceLevel;
		switch(performanceLevel) {
		case LOW_PERFORMANCE:
			Debug.Log("setting low performance");
			break;
		default:
		case HIGH_PERFORMANCE:
			Debug.Log("setting high performance");
			break;
		}
		foreach(PerformanceSetting perf in FindObjectsOfType(typeof(PerformanceSetting))) {
			perf.SetPerformanceSetting(performanceLevel);
		}
		
		if(!Application.isEditor) {
			Resources.UnloadUnusedAssets();
		}
	}
	
	public void CyclePerformance() {
		SetPerformanceLevel((currentPerformanceLevel + 1) % numPerformanceSettings);
	}

	public int GetDefaultPerformanceLevel() {
		bool isOldPhone = false;
		RuntimePlatform p = Application.platform;
		isOldPhone = p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.Android || p == RuntimePlatform.WP8Player;	//for testing purposes, all mobile devices run the low performance level
		
		if(isOldPhone) {
			//do low performance stuff
			return LOW_PERFORMANCE;
		}
		else
			//higher end phones go here
			return HIGH_PERFORMANCE;
	}
	
	public int GetPerformanceLevel() {
		if(currentPerformanceLevel < 0) currentPerformanceLevel = GetDefaultPerformanceLevel();
		return currentPerformanceLevel;
	}
	
	public void Update() {
		if(!Application.isEditor) return;
		if(Input.GetKey(KeyCode.Alpha1)) {
			SetPerformanceLevel(LOW_PERFORMANCE);
		}
		else if(Input.GetKey(KeyCode.Alpha2)) {
			SetPerformanceLevel(HIGH_PERFORMANCE);
		}
	}
}
