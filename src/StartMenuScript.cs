/*
 * Runs the start screen. current records the page, Escape backs out of it, and button methods move
 * between the start, options, credits and libraries pages. Switching between the main and
 * libraries views plays the fade animation on the camera's ScreenFadeScript, and Update completes
 * the switch once it stops. Options uses a per-frame camera slerp instead. Scene changes go
 * through loadingscene with the target in the toLoad preference, some of them half a real second
 * after the request.
 */
using UnityEngine;

public class StartMenuScript : MonoBehaviour {

	public const int START = 0;
	public const int LIBRARIES = 1;
	public const int MAP = 2;
	public const int SURVIVAL = 3;
	public const int OPTIONS = 4;
	public const int CHARACTER = 5;
	public const int CREDITS = 6;
	
	public SkipStartCinematicScript skipCinematic;
	
	public UIInteractivePanel chaosDimensionButton;
	public Animation[] selectionButtons;
	public Camera mainCamera;
	public Camera librariesCamera;
	public Transform optionsPosition;
	public SurvivalModeMenuScript survivalModeMenu;
	public GameObject gobLogo;
	public UIPanelManager mapMenu;
	public UIPanelManager startMenu;
	public GameObject backButton;
	public GameObject mainMenuArea;
	public GameObject libraryArea;
	public UIInteractivePanel optionsSubMenu;
	public GameObject creditsObject;
	public CheckFoursquare foursquare;
	public PowerButtonAnimScript loreseekerButton;
	
	Camera nextCamera;
	Animation currentTransition;
	
	bool flyToOptions = false;
	bool flyBack = false;
	public int current;
	
	bool cameFromSwordSphere;
	float creditsStartY;
	
	float goToSurvivalAt = float.PositiveInfinity;
	float goToMapAt = float.PositiveInfinity;
	float goToWarWraithModeAt = float.PositiveInfinity;
	
	void Start () {
		// Quality comes from the FancyGraphics preference; at 0 the main camera also renders
		// vertex-lit.
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("FancyGraphics", 0));
		Camera.main.renderingPath = PlayerPrefs.GetInt("FancyGraphics", 0) == 0 ? RenderingPath.VertexLit : RenderingPath.Forward;
		creditsStartY = creditsObject.transform.position.y;
	
		JCloudData.SetInt("weaponUnlock3", 0);
	
		libraryArea.SetActiveRecursively(false);
		backButton.SetActive(false);
		// jumpToLoreseeker is read once and deleted: the cinematic is skipped, the main menu is
		// hidden, and LateUpdate opens the libraries.
		if(PlayerPrefs.HasKey("jumpToLoreseeker")) {
			PlayerPrefs.DeleteKey("jumpToLoreseeker");
			skipCinematic.SkipCinematic();
			cameFromSwordSphere = true;
			mainMenuArea.SetActiveRecursively(false);
			gobLogo.SetActiveRecursively(false);
		}
	}
	
	bool startSwordSphereLS = true;
	/// <summary>
	/// Runs once, after the first Update. GoToLibraries starts the fade, and stopping it at once
	/// lets the next Update finish the switch with no visible transition.
	/// </summary>
	private void LateUpdate() {
		if(cameFromSwordSphere && startSwordSphereLS) {
			startSwordSphereLS = false;
			GoToLibraries();
			currentTransition.Stop();
		}
	}

	int flyToCharacter = -1;
	void Update () {
		// Targets are in real time, unaffected by Time.timeScale, and stay infinite until their
		// public method sets them.
		if(Time.realtimeSinceStartup > goToMapAt) {
			GoToMapHelper();	
		}
		
		if(Time.realtimeSinceStartup > goToSurvivalAt) {
			GoToSurvivalModeHelper();
		}
		
		if(Time.realtimeSinceStartup > goToWarWraithModeAt) {
			GoToWarWraithModeHelper();
		}
		
		// Fill is the fraction of the cool-down left, clamped to 0..1: 6 hours left of 24 gives
		// 0.25. With no stored unlock it is negative infinity, clamped to 0.
		float coolDown = Mathf.Clamp((float)(foursquare.GetTimeLeft() / (foursquare.coolDownPeriodHours * 3600000)),0,1);
		loreseekerButton.SetCoolDownPercentage(coolDown);
		
		// Escape quits from the start page, leaves the libraries, and backs out of options or
		// credits; other pages ignore it.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(current == START) {
				Application.Quit();
			} else if (current == LIBRARIES) {
				GoToMainMenu();
			} else if (current == OPTIONS || current == CREDITS) {
				BackToMain();
			}
		}
		
		// A fade has stopped, so play the fade-out and move the camera to the target view.
		// Returning to the main camera also swaps the libraries area back for the main menu area.
		if(currentTransition && !currentTransition.animation.isPlaying) {
			flyBack = false;
			currentTransition = null;
			
			mainCamera.GetComponentInChildren<ScreenFadeScript>().animation.Play("fadeout");
			
			if(nextCamera == mainCamera) {
				libraryArea.SetActiveRecursively(false);
				mainMenuArea.SetActiveRecursively(true);
				mainCamera.transform.localPosition = Vector3.zero;
			} else {
				mainMenuArea.SetActiveRecursively(false);
				mainCamera.transform.position = nextCamera.transform.position;
			}
		} else if (flyToOptions) {
			// Eases the camera by 2*deltaTime of the remaining distance each frame, with no end
			// test; another method must clear the flag.
			mainCamera.transform.localPosition = Vector3.Slerp(mainCamera.transform.localPosition,optionsPosition.localPosition,2*Time.deltaTime);
		} else if (flyBack) {
			mainCamera.transform.localPosition = Vector3.Slerp(mainCamera.transform.localPosition,Vector3.zero,2*Time.deltaTime);
		}
	}

	public void GoToLibraries() {
		GoToLibraries(true);	
	}
	
	/// <summary>
	/// Without playTransition the animation is stored but not played, so the next Update completes
	/// the switch at once.
	/// </summary>
	public void GoToLibraries(bool playTransition) {
		libraryArea.SetActiveRecursively(true);
		current = LIBRARIES;
		backButton.SetActiveRecursively(true);
		nextCamera = librariesCamera;
		currentTransition = mainCamera.GetComponentInChildren<ScreenFadeScript>().animation;
		if(playTransition) {
			currentTransition.Play("fadein");
		}
	}
	
	public void GoToMap() {
		goToMapAt = Time.realtimeSinceStartup + 0.5f;
	}
	
	void GoToMapHelper() {
		PlayerPrefs.SetString("toLoad", "mapscene");
		Application.LoadLevel("loadingscene");
	}
	
	public void GoToSurvivalMode() {
		goToSurvivalAt = Time.realtimeSinceStartup + 0.5f;
	}
	
	void GoToSurvivalModeHelper() {
		PlayerPrefs.SetString("toLoad", "eternal");
		Application.LoadLevel("loadingscene");
	}
	
	public void GoToWarWraithMode() {
		goToWarWraithModeAt = Time.realtimeSinceStartup + 0.5f;
	}
	
	void GoToWarWraithModeHelper() {
		PlayerPrefs.SetString("toLoad", "revenant_mode");
		Application.LoadLevel("loadingscene");
	}
	
	/// <summary>
	/// Returns to the sword sphere scene if the screen was entered from there. Inside the start
	/// screen scene it fades back; anywhere else it loads the start screen.
	/// </summary>
	public void GoToMainMenu() {
		if(cameFromSwordSphere) {
			PlayerPrefs.SetString("toLoad", "sword_sphere");
			Application.LoadLevel("loadingscene");
		} else if(Application.loadedLevelName == "startscreen 1") {
			current = START;
			backButton.SetActive(false);
			nextCamera = mainCamera;
			survivalModeMenu.DismissCharacterSelect();
			currentTransition = mainCamera.GetComponentInChildren<ScreenFadeScript>().animation;
			currentTransition.Play("fadein");
		} else {
			PlayerPrefs.SetString("toLoad", "startscreen 1");
			Application.LoadLevel("loadingscene");
		}
	}
	
	public void ToOptions() {
		current = OPTIONS;
		
		startMenu.MoveForward();
		chaosDimensionButton.Dismiss();
		foreach(Animation anim in selectionButtons) {
			anim.Play("fade_out_startmenu_buttons");
		}
		flyToOptions = true;
		flyBack = false;
	}
	
	public void ToCredits() {
		current = CREDITS;
		optionsSubMenu.Dismiss();
		// Credits restart from the height recorded in Start.
		creditsObject.transform.position = new Vector3(creditsObject.transform.position.x,creditsStartY,creditsObject.transform.position.z);
		creditsObject.SetActiveRecursively(true);
	}
	
	public void ContinueFromStart() {
		chaosDimensionButton.BringIn();
		startMenu.MoveForward();
		foreach(Animation anim in selectionButtons) {
			anim.Play("fade_in_startmenu_buttons");
		}
	}
	
	/// <summary>
	/// From options, returns to the start page and flies the camera back. From any other page, such
	/// as credits, it returns to options and hides the credits.
	/// </summary>
	public void BackToMain() {
		
		if(current == OPTIONS) {
			current = START;
			startMenu.MoveBack();
			foreach(Animation anim in selectionButtons) {
				anim.Play("fade_in_startmenu_buttons");
			}
			chaosDimensionButton.BringIn();
			FlyToMain();
		} else {
			current = OPTIONS;
			optionsSubMenu.BringIn();
			
			creditsObject.SetActiveRecursively(false);
		}
	}
	
	public void FlyToMain() {
		backButton.SetActive(false);
		flyToOptions = false;
		flyBack = true;
	}
	
	public void UnlockAllWeapons() {
		// Writes weaponUnlock0 through weaponUnlock19 as 0; LockAllWeapons deletes the same 20
		// keys.
		for(int x = 0; x < 20; ++x) {
			JCloudData.SetInt("weaponUnlock"+x,0);
		}
	}
	
	public void LockAllWeapons() {
		for(int x = 0; x < 20; ++x) {
			JCloudData.DeleteKey("weaponUnlock"+x);
		}
	}
	
	public void OpenLikeOnTwitter() {
		Application.OpenURL("https://twitter.com/intent/user?screen_name=gamestudio");
	}
	
	public void OpenLikeOnFacebook() {
		Application.OpenURL("http://www.facebook.com/gamestudio");
	}
}
