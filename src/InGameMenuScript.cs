/*
 * Runs an in-game menu. A stick axis moves a highlighted selection, and the highlight textures are
 * swapped when the selection changes. The Start button opens or closes the menu through
 * MenuScript; while the game is paused and the menu shows, Back reloads the current scene. Mission
 * actions store a target scene under toLoad and then load loadingscene.
 */
using UnityEngine;

public class InGameMenuScript : MonoBehaviour 
{
	public GameObject[] highlights;
	public int selection;	
	public Texture2D selectedSheet, unselectedSheet;	
	public UIInteractivePanel abandon;
	public MenuScript menu;
	
	public bool horizontal = false;
	/// <summary>
	/// When set, input is handled only while the Player-tagged object's HealthScript reports dead.
	/// </summary>
	public bool onlyOnDead = false;
	
	private int lastSelection = -1;
	
	/// <summary>
	/// Latch allowing one move per push; the stick must come back within 0.25 of centre before the
	/// next move.
	/// </summary>
	private bool resetDir = true;
	
	void Update () 
	{	
		if(highlights.Length <= 0 || !active)
			return;	
		
		if(onlyOnDead)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(!player.GetComponent<HealthScript>().IsDead())
				return;
		}
		
		float axis = horizontal ? 
					 Input.GetAxis("Horizontal") :
					 Input.GetAxis("Vertical");			
		
		// Pushing down or left past 0.75 moves to the next item, and up or right to the previous
		// one. The index clamps at the ends: with 3 highlights it stays at 2.
		if(resetDir && axis < -0.75f)
		{
			resetDir = false;
			selection = Mathf.Min(highlights.Length-1, selection+1);
		}
		else if(resetDir && axis > 0.75f)
		{
			resetDir = false;
			selection = Mathf.Max(0, selection-1);
		}
		else if(!resetDir && Mathf.Abs(axis) < 0.25f)
			resetDir = true;
		
		// lastSelection starts at -1, so textures are applied on the first Update as well.
		if(lastSelection != selection)
		{
			for(int i=0; i< highlights.Length;i++)
			{
				if(i == selection)
					highlights[i].renderer.material.mainTexture = selectedSheet;
				else
					highlights[i].renderer.material.mainTexture = unselectedSheet;
			}
			
			lastSelection = selection;
		}
		
		// While paused, Start closes and Back reloads only if the menu is visible; while unpaused,
		// Start toggles the menu.
		if(TimeSlowManager.GetTimeSlowManager().IsPaused())
		{
			if(Input.GetButtonDown("StartButton"))
			{
				
				if(menu.IsVisible())
					Toggle();
			}
			else if(Input.GetButtonDown("BackButton"))
			{
				if(menu.IsVisible())
					Application.LoadLevel(Application.loadedLevelName);
			}			
		}
		else
		{
			if(Input.GetButtonDown("StartButton"))
				Toggle();
		}
	}

	public void Toggle()
	{
		if(menu)
		{			
			menu.Toggle();
		}
	}
	
	public void AbandonMission()
	{
		abandon.Dismiss();
	}
	
	public void AbandonMissionNo()
	{
		abandon.BringIn();
	}
	
	/// <summary>
	/// Ends the game through TimeSlowManager, hides both panels, then runs the player's outro with
	/// false.
	/// </summary>
	public void AbandonMissionYes()
	{
		TimeSlowManager.GetTimeSlowManager().EndGame();
		abandon.Dismiss();
		menu.DismissImmediate();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<PlayerScript>().BringInOutro(false);
	}
	
	public void RestartMission()
	{
		menu.Toggle();
		// Restarting stores the current scene name so the same level loads again.
		PlayerPrefs.SetString("toLoad", Application.loadedLevelName);
		Application.LoadLevel("loadingscene"); 
	}
	
	public void QuitMission()
	{
		PlayerPrefs.SetString("toLoad", "startscreen 1");
		Application.LoadLevel("loadingscene");
	}
		
	public void StartNextMission()
	{
		// The results screen has already raised currentMission; the level reloads for it.
		PlayerPrefs.SetString("toLoad", Application.loadedLevelName);
		Application.LoadLevel("loadingscene");
	}
	
	public void GoToMap()
	{
		PlayerPrefs.SetString("toLoad", "mapscene");
		Application.LoadLevel("loadingscene");
	}
	
}
