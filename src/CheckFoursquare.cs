/*
 * Runs the library check-in screen through a set of flags (tryContinue, isInitializing, connected,
 * searching, foundLibrary), and only while the main camera sits on this object. OkButton starts
 * location services, and Update then moves the panel forward and waits for the service to report
 * Running. Each orb tap goes to CheckinToCurrent, which toggles searching. While a search runs,
 * Update asks the FoursquareCheckin component to check every 10 seconds, and RegisterCheckin
 * reports a find. The next tap counts the check-in and, when the cool-down stored in PlayerPrefs
 * allows, loads the unlock scene.
 */
using UnityEngine;

public class CheckFoursquare : MonoBehaviour {
	public SpriteText libraryFound;
	
	/// <summary>
	/// Cool-down between library unlocks in hours; GetTimeLeft multiplies it by 3,600,000 to get
	/// milliseconds.
	/// </summary>
	public double coolDownPeriodHours;
	
	public GameObject touchLight;
	public GameObject moreSoon;
	public GameObject goTo;
	public ParticleEmitter particle;
	public GameObject locationServices;
	public GameObject okButton;
	public GameObject wait;
	public AudioSource optionsViewSound;
	
	public SpriteText waitText;
	
	public UIPanelManager panelManager;
	
	private bool isInitializing;
	
	private bool foundLibrary;
	
	private bool connected;
	private bool tryContinue;
	private bool searching;
	private bool forceContinue;
	private bool activated;
	
	/// <summary>
	/// Starts true, so CheckinToCurrent refuses taps until the first Update has read the cool-down.
	/// </summary>
	private bool locked = true;
	
	/// <summary>
	/// Negative infinity makes the first search poll fire at once.
	/// </summary>
	private float lastUpdate = float.NegativeInfinity;
	
	/// <summary>
	/// Set 2.5 seconds ahead when a check-in is counted and put back to -1 once reached; -1 means
	/// nothing pending.
	/// </summary>
	private float updateCheckinsAt = -1;
	
	private void Start() {
	}
	
	private void Update() {
		//check if the camera is at this position
		if(Camera.mainCamera.transform.position != transform.position) {
			// Leaving this view clears activated, so the reset block below runs again on the next
			// visit.
			activated = false;
			return;
		}
		
		double timeLeft = -1;
		
		if(PlayerPrefs.HasKey("lastLibraryUnlock")) {
			timeLeft = GetTimeLeft();
			
			if(timeLeft > 0) {
				locked = true;
				
				System.TimeSpan timeRemaining = System.TimeSpan.FromMilliseconds(timeLeft);
				
				// Picks the largest unit that fits, with hours and minutes rounded and seconds
				// truncated. For 100 minutes left, hours round to 2 and 100 minutes exceed 59,
				// giving "2 hours". For 45 minutes, the hour test fails but 2700 seconds exceed
				// 59, giving "45 minutes". For 20 seconds, minutes round to 0, giving "20
				// seconds".
				int numHours = Mathf.RoundToInt((float)timeRemaining.TotalHours);
				int numMinutes = Mathf.RoundToInt((float)timeRemaining.TotalMinutes);
				int numSeconds = (int)timeRemaining.TotalSeconds;

				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				if(numHours > 0 && numMinutes > 59) {
					builder.Append(numHours).Append(" hour").Append(numHours > 1?"s":string.Empty);
				} else if(numMinutes > 0 && numSeconds > 59) {
					builder.Append(numMinutes).Append(" minute").Append(numMinutes > 1?"s":string.Empty);
				} else {
					builder.Append(numSeconds).Append(" second").Append(numSeconds > 1?"s":string.Empty);
				}
				
				goTo.SetActiveRecursively(false);
				wait.SetActiveRecursively(true);
				
				libraryFound.renderer.enabled = false;
				waitText.Text = builder.ToString();
			} else {
				libraryFound.renderer.enabled = true;
				wait.SetActiveRecursively(false);
				locked = false;
			}
		} else {
			// No unlock has ever been stored, so there is no cool-down.
			libraryFound.renderer.enabled = true;
			wait.SetActiveRecursively(false);
			locked = false;
		}
		
		if(!foundLibrary) {
			moreSoon.SetActiveRecursively(false);
		}
		
		// The goTo prompt shows only when connected, not searching and not locked.
		if(!connected) {
			goTo.SetActiveRecursively(false);
		} else if (searching || locked) {
			goTo.SetActiveRecursively(false);
		} else {
			goTo.SetActiveRecursively(true);
		}

		// Runs once per visit when unlocked. It clears the last result and sets both continue
		// flags, so the step below advances the panel even from panel 1.
		if (!activated && !locked) {
			moreSoon.SetActiveRecursively(false);
			tryContinue = true;
			forceContinue = true;
			libraryFound.Text = string.Empty;
			activated = true;
			touchLight.renderer.enabled = false;
			particle.emit = false;
			connected = false;
			foundLibrary = false;
			searching = false;
		}
		
		// If location is neither running nor starting and a panel other than the first is showing,
		// the screen steps back and drops the connection and search.
		if(Input.location.status != LocationServiceStatus.Running && Input.location.status != LocationServiceStatus.Initializing && panelManager.CurrentPanel.index != 0) {
			//disable
			optionsViewSound.Play();
			panelManager.MoveBack();
			connected = false;
			searching = false;
			libraryFound.Text = string.Empty;
			particle.emit = false;
			touchLight.renderer.enabled = false;
		}
		
		if(tryContinue) {
			if(Input.location.status == LocationServiceStatus.Running || Input.location.status == LocationServiceStatus.Initializing || Application.isEditor) {
				// On panel 1 a plain tryContinue is held rather than cleared; only the forced
				// continue from the reset block moves on from there.
				if(panelManager.CurrentPanel.index == 1 && !forceContinue) {
					//nothing
				} else {
					isInitializing = true;
					tryContinue = false;
					forceContinue = false;
					connected = false;
					searching = false;
					foundLibrary = false;
					libraryFound.Text = "Initializing location services...";
					particle.emit = true;
					optionsViewSound.Play();
					panelManager.MoveForward();
				}
			}
		}
		
		if(isInitializing) {
			// Connecting needs Running; Initializing alone keeps waiting.
			if(Input.location.status == LocationServiceStatus.Running) {
				isInitializing = false;
				connected = true;
				libraryFound.Text = "Tap orb to detect library";
			}
		}
		
		// The editor always shows the OK button; on a device, a Failed status swaps it for the
		// location services notice.
		okButton.SetActiveRecursively(Application.isEditor || Input.location.status != LocationServiceStatus.Failed);
		locationServices.SetActiveRecursively(!Application.isEditor && Input.location.status == LocationServiceStatus.Failed);
		
		if(updateCheckinsAt > 0 && Time.time >= updateCheckinsAt) {
			updateCheckinsAt = -1;
		}
		
		if(connected && searching && !foundLibrary) {
			//check for activity anyway
			if(Time.time - lastUpdate > 10f) {
				lastUpdate = Time.time;
				GetComponent<FoursquareCheckin>().CheckFoursquare();
			}
		}
	}
	
	private void OnDisable() {
		isInitializing = false;
		connected = false;
		searching = false;
		foundLibrary = false;
		Input.location.Stop();
	}
	
	public void QuestionButton() {
		connected = false;
		searching = false;
		foundLibrary = false;
		touchLight.renderer.enabled = false;
		libraryFound.Text = string.Empty;
		particle.emit = false;
		optionsViewSound.Play();
		panelManager.MoveBack();
	}
	
	public void PrivacyPolicy() {
		Application.OpenURL("http://www.gamestudio.example/privacy.html");
	}
	
	/// <summary>
	/// Starts location services only if they are not already running or starting, then lets Update
	/// advance through tryContinue.
	/// </summary>
	public void OkButton() {
		if(Input.location.status != LocationServiceStatus.Running && Input.location.status != LocationServiceStatus.Initializing) {
			Input.location.Start();
		}
		tryContinue = true;
	}
	
	/// <summary>
	/// Cool-down hours times 3,600,000 minus the time since the stored unlock: with 24 hours and 23
	/// elapsed this is 3,600,000, and a negative result means the wait is over. It returns negative
	/// infinity with no stored unlock and 0 in the editor, so neither locks. long.Parse throws if
	/// the stored string is not a number.
	/// </summary>
	public double GetTimeLeft() {
		//returns time left in MILLISECONDS
		
		if(!PlayerPrefs.HasKey("lastLibraryUnlock")) {
			return double.NegativeInfinity;
		}
		
		System.DateTime now = System.DateTime.Now;
		System.DateTime lastUnlockTime = System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("lastLibraryUnlock")));
		
		System.TimeSpan timeElapsed = now.Subtract(lastUnlockTime);
		
		if(Application.isEditor) {
			return 0;
		}
		return ((coolDownPeriodHours * 3600 * 1000) - (timeElapsed.TotalMilliseconds));
	}
	
	/// <summary>
	/// First tap starts searching, a tap before anything is found cancels, and a tap after
	/// RegisterCheckin counts the check-in. It does nothing while locked or unconnected.
	/// </summary>
	public void CheckinToCurrent() {
		if(locked) {
			return;
		}
		
		if(!connected) {
			return;
		}
		
		if(!searching) {
			searching = true;
			libraryFound.Text = "Identifying...";
		} else if(!foundLibrary) {
			searching = false;
			libraryFound.Text = "Tap orb to detect library";
		} else if(foundLibrary) {
			updateCheckinsAt = Time.time + 2.5f;
			
			//store checkin
			if(!PlayerPrefs.HasKey("4sqcheckins")) {
				PlayerPrefs.SetInt("4sqcheckins", 0);
			}
			
			PlayerPrefs.SetInt("4sqcheckins", PlayerPrefs.GetInt("4sqcheckins")+1);
			
			//determine if there are remaining locked weapons
			GameObject weaponHandler = GameObject.FindGameObjectWithTag("WeaponHandler");
			bool availableLockedWeapons = false;
			if(weaponHandler) {
				System.Collections.Generic.List<WeaponDescriptor> lockedWeapons = weaponHandler.GetComponent<WeaponHandler>().GetLockedLibraryWeapons();
				// Something is left to unlock if any library weapon is locked or the
				// unlockedEternalCaveOfMemory key is absent; with no WeaponHandler-tagged object,
				// nothing counts and moreSoon shows.
				availableLockedWeapons = lockedWeapons.Count > 0 || !PlayerPrefs.HasKey("unlockedEternalCaveOfMemory");
			}
		
			//determine if ok to unlock a weapon
			if(availableLockedWeapons) {
				bool isOk = false;
				double timeLeft = -1;
				
				// A first unlock needs no cool-down. Otherwise GetTimeLeft must be at or below
				// zero, or the tap is counted but nothing loads.
				if (!PlayerPrefs.HasKey("lastLibraryUnlock")) {
					isOk = true;
				} else {
					timeLeft = GetTimeLeft();
					isOk = timeLeft <= 0;
				}
				
				if(isOk) {
					PlayerPrefs.SetInt("showLibraryUnlocks", 1);
					PlayerPrefs.SetString("toLoad", "loreseeker_unlock");
					Application.LoadLevel("loadingscene");
				}
			} else {
				moreSoon.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Shows the library name, lights the orb and marks the search successful, so the next tap
	/// counts a check-in.
	/// </summary>
	public void RegisterCheckin(string libraryName) {
		libraryFound.Text = libraryName;
		touchLight.renderer.enabled = true;
		foundLibrary = true;
	}
}
