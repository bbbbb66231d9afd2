/*
 * Runs the character-select scene that leads into survival mode. Picking King or Hana records the
 * choice in PlayerPrefs, hides the back button, flies the main camera toward that character's
 * camera and schedules a switch two seconds later. At that point the survival menu replaces the
 * character-select area. goToSurvivalAt is the shared timer: infinity means nothing is pending,
 * and the fade card starts 1.5 seconds before it fires.
 */
using UnityEngine;

public class EternalSceneScript : MonoBehaviour
{
	public GameObject backButton;
	public GameObject characterSelectArea;
	public Transform middleCam;
	public GameObject fadeCard;
	
	private bool selecting = false;
	public SurvivalModeMenuScript survivalModeMenu;
	public Camera hanaCam;
	public Camera kingCam;
	
	private float bringInAt = float.PositiveInfinity;
	private float goToSurvivalAt = float.PositiveInfinity;
	private int flyToCharacter = -1;
	
	void Start ()
	{
		Time.timeScale = 1;	
		survivalModeMenu.BringInCharacterSelect();
	}
	
	void Update ()
	{
		Camera c = Camera.mainCamera;
		
		// While nothing is pending the difference stays infinite. After a pick at t=10 (due at
		// 12), the fade starts at t=10.5.
		if(goToSurvivalAt - Time.time <= 1.5f)
		{
			if(!fadeCard.animation.isPlaying)
				fadeCard.animation.Play("fadeinslow");
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && backButton.gameObject.active)
			GoToMainMenu();
		
		if(Time.time > goToSurvivalAt)
		{
			selecting = true;
			backButton.SetActiveRecursively(true);
			survivalModeMenu.BringIn();
			characterSelectArea.SetActiveRecursively(false);
			// Returning to infinity makes this block run once per selection.
			goToSurvivalAt = float.PositiveInfinity;
		}
		else if(flyToCharacter != -1)
		{
			Vector3 dest = flyToCharacter == 0 ? kingCam.transform.position : hanaCam.transform.position;
			c.transform.position = Vector3.Slerp(c.transform.position, dest, 2*Time.deltaTime);
		}
	}
	
	public void SelectKing()
	{
		// A second pick during the two-second wait is ignored.
		if(goToSurvivalAt != float.PositiveInfinity)
			return;
		backButton.SetActiveRecursively(false);
		// Hana is marked by the bWhisperingLady key being present, King by its absence.
		if(PlayerPrefs.HasKey("bWhisperingLady"))
			PlayerPrefs.DeleteKey("bWhisperingLady");
		flyToCharacter = 0;
		survivalModeMenu.DismissCharacterSelect();
		goToSurvivalAt = Time.time + 2;
	}
		
	public void SelectHana()
	{
		if(goToSurvivalAt != float.PositiveInfinity)
			return;
		backButton.SetActiveRecursively(false);
		PlayerPrefs.SetInt("bWhisperingLady", 0);
		flyToCharacter = 1;
		survivalModeMenu.DismissCharacterSelect();
		goToSurvivalAt = Time.time + 2;
	}
	
	public void GoToMainMenu()
	{
		// selecting becomes true only once the survival menu is up, so back then returns to
		// character select. Before that, back leaves for the main menu through the loading scene.
		if(selecting)
		{
			Camera.mainCamera.transform.position = middleCam.position;
			flyToCharacter = -1;
			selecting = false;
			survivalModeMenu.Dismiss();
			fadeCard.animation.Play("fadeoutslow");
			characterSelectArea.SetActiveRecursively(true);
			survivalModeMenu.BringInCharacterSelect();
		}
		else
		{
			PlayerPrefs.SetString("toLoad", "startscreen 1");
			Application.LoadLevel("loadingscene");
		}
	}
}
