/*
 * Runs the survival level picker. BringIn shows the background and level panels, plus the high
 * score when JCloudData has one. Choosing a level with load set swaps the background, hides the
 * back button, dismisses the panels and schedules loading one second later. Update then stores the
 * scene name under toLoad in PlayerPrefs and opens the loading scene. Slot 2 needs the
 * unlockedEternalCaveOfMemory key; without it, the start screen loads with jumpToLoreseeker set.
 */
using UnityEngine;

public class SurvivalModeMenuScript : MonoBehaviour 
{
	public LevelImageTransitions bgTransition;
	
	public UIInteractivePanel[] levels;
	
	public GameObject backButton;
	
	public Texture2D[] textures;
	
	public UIInteractivePanel highScorePanel;
	public SpriteText highScore;
	
	public StartMenuScript startMenu;
	
	public Renderer[] selectedIcons;
	int selected = 0;
	
	public UIInteractivePanel[] characterSelectPanels;
	
	public GameObject unlockThroughLoreseeker;
	
	void Start()
	{
		// Without the unlock, slot 2's selected icon is hidden and the renderers under
		// unlockThroughLoreseeker are shown.
		if (!PlayerPrefs.HasKey("unlockedEternalCaveOfMemory"))
		{
			selectedIcons[2].renderer.enabled = false;
			foreach (Renderer r in unlockThroughLoreseeker.GetComponentsInChildren<Renderer>())
			{
				r.enabled = true;
			}
		}
	}
	
	public void BringInCharacterSelect()
	{
		foreach (UIInteractivePanel panel in characterSelectPanels)
		{
			panel.BringIn();
		}
	}
	public void DismissCharacterSelect()
	{
		foreach (UIInteractivePanel panel in characterSelectPanels)
		{
			panel.Dismiss();
		}
	}
	
	public void BringIn()
	{
		lockUntil = Time.time + 1f;
		bgTransition.gameObject.SetActiveRecursively(true);
		gameObject.SetActiveRecursively(true);
		bgTransition.TransitionTo();
		foreach (UIInteractivePanel p in levels)
		{
			p.BringIn();
		}
		
		if (JCloudData.HasKey("eternalHighScore"))
		{
			int highScoreV = JCloudData.GetIntMax("eternalHighScore", 0);
			// The n0 format adds group separators and no decimals, so 12345 shows as 12,345 in a
			// culture that uses commas.
			highScore.Text = highScoreV.ToString("n0");
			highScorePanel.BringIn();
		}
	}
	
	float lockUntil = float.PositiveInfinity;
	
	/// <summary>
	/// Stays at infinity until LoadCurrent schedules a load, so Update does nothing before then.
	/// </summary>
	float loadAt = float.PositiveInfinity;
	void Update() 
	{
		if (Time.time > loadAt)
		{
			switch (selected)
			{
				case 0:
					PlayerPrefs.SetString("toLoad", "survival_mode2_glacialwastes");
					Application.LoadLevel("loadingscene");
					break;
				case 1:
					PlayerPrefs.SetString("toLoad", "survival_mode2");
					Application.LoadLevel("loadingscene");
					break;
				case 2:
					if (PlayerPrefs.HasKey("unlockedEternalCaveOfMemory"))
					{
						PlayerPrefs.SetString("toLoad", "survival_mode_cave_of_memory");
					}
					else
					{
						PlayerPrefs.SetString("toLoad", "startscreen 1");
						PlayerPrefs.SetInt("jumpToLoreseeker", 1);
					}
					Application.LoadLevel("loadingscene");
					break;
			}
		}
	}
	
	public void Dismiss()
	{
		foreach (UIInteractivePanel p in levels)
		{
			p.Dismiss();
		}
		
		highScorePanel.Dismiss();
		bgTransition.DismissAll();
	}
	
	public void LoadCurrent()
	{
		backButton.SetActiveRecursively(false);
		loadAt = Time.time + 1f;
		foreach (UIInteractivePanel p in levels)
		{
			p.Dismiss();
		}
		highScorePanel.Dismiss();
	}
	
	public void SelectGlacialWastes()
	{
		SelectIndex(0, true);
	}
	
	public void SelectCaveOfMemory()
	{
		SelectIndex(2, true);
	}
	
	public void SelectSurvival1()
	{
		SelectIndex(1, true);
	}
	
	public void SelectIndex(int idx, bool load)
	{
		// textures uses the same slot numbers as selected: 0 glacial wastes, 1 the first survival
		// map, 2 cave of memory.
		bgTransition.TransitionTo(textures[idx]);
		selected = idx;
		if (load)
			LoadCurrent();
		else
		{
			// When not loading, only the icon at position idx stays visible.
			for (int i = 0; i < selectedIcons.Length; ++i)
			{
				selectedIcons[i].renderer.enabled = (idx == i);
			}
		}
	}
}
