/*
 * Runs the weapon picker shown while time is paused. Start hides the player's upper-body
 * renderers, fills the scroll list with a copy of each available weapon, and scrolls to the saved
 * equippedWeapon or else the first item. Update moves the selection with the vertical axis,
 * confirms with Jump and returns to the start screen on Escape. Select equips a weapon only if the
 * list has already snapped to it; otherwise it scrolls there. Equipping saves the choice, resumes
 * time, shows the player and menu, and applies any stored ChallengerInfo.
 */
using UnityEngine;

public class SwordSelectScript : MonoBehaviour 
{
	public GameObject menu;
	
	public UIInteractivePanel[] panels;
	
	// Use this for initialization
	void Start () 
	{
		scroll = GetComponentInChildren<UIScrollList>();
		// Needs scroll set above, because Reset activates the scroll object unless suppressStart
		// is set.
		Reset();
		
		// create all weapon objects
		foreach (Renderer r in GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<UpperBodyPhysics>().GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
		WeaponHandler handler = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
		GameObject toSelect = null;
		foreach (var weapon in handler.GetAvailableWeapons())
		{
			GameObject item = (GameObject) Instantiate(weapon.gameObject);
			scroll.AddItem(item);
			
			if (PlayerPrefs.HasKey("equippedWeapon"))
			{
				if (PlayerPrefs.GetInt("equippedWeapon") == weapon.weaponIndex)
				{
					toSelect = item; 
				}
			}
		}
		
		if (toSelect != null)
		{
			scroll.ScrollToItem(toSelect.GetComponent<UIListItemContainer>(), 1f);
			// Both are set to the saved item's index so Update does not immediately scroll again.
			lastSelection = selection = toSelect.GetComponent<UIListItemContainer>().Index;
		}
		else
		{
			scroll.ScrollToItem(0, 1f);
		}
		
		// With suppressStart the list is built but hidden, and Update returns at once.
		if (suppressStart)
			scroll.gameObject.SetActiveRecursively(false);
	}
	
	public void SetChallengerInfo(ChallengerInfo info)
	{
		toSet = info;
	}
	
	public void Reset()
	{
		used = false;
		resetVertDir = true;
		TimeSlowManager.GetTimeSlowManager().Pause();
		
		if (!suppressStart)
		{
			scroll.gameObject.SetActiveRecursively(true);
			GetComponent<UIInteractivePanel>().BringIn();
			foreach (UIInteractivePanel p in panels)
			{
				p.BringIn();
			}
		}
		menu.SetActiveRecursively(false);
	}
	
	public void Dismiss()
	{
		foreach (UIInteractivePanel p in panels)
		{
			p.Dismiss();
		}
		GetComponent<UIInteractivePanel>().Dismiss();
	}
	
	int selection = 0;
	int lastSelection = 0;
	
	public MeshRenderer loadScene;
	UIScrollList scroll;
	
	public bool suppressStart;
	
	bool resetVertDir = true;
	
	bool used;
	
	void Update()
	{
		if (suppressStart)
			return;
		
		if (used)
			return;
		
		if (!active || !(TimeSlowManager.GetTimeSlowManager().IsPaused()))
			return;
		
		UIScrollList scroll = GetComponentInChildren<UIScrollList>();
		float vert = Input.GetAxis("Vertical");
		// Edge trigger: a push past 0.75 moves one step, and the next step waits until the axis
		// returns inside 0.25. Down raises the index, clamped to the last item; up lowers it,
		// clamped to 0.
		if (resetVertDir && vert < -0.75f)
		{
			resetVertDir = false;
			selection = Mathf.Min(scroll.Count - 1, selection + 1);
		}
		else if (resetVertDir && vert > 0.75f)
		{
			resetVertDir = false;
			selection = Mathf.Max(0, selection - 1);
		}
		else if (!resetVertDir && Mathf.Abs(vert) < 0.25f)
			resetVertDir = true;
		
		// Scrolls only on change, so the one-second scroll is not restarted every frame.
		if (lastSelection != selection)
		{
			lastSelection = selection;
			scroll.ScrollToItem(selection, 1.0f);
		}
		
		
		if (Input.GetButtonDown("Jump"))
		{
			// Jump goes through Select, so it equips only once the list has snapped to this item.
			Select(scroll.GetItem(selection).gameObject.GetComponent<WeaponDescriptor>().weaponIndex);
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetString("toLoad", "startscreen 1");
			Application.LoadLevel("loadingscene");
		}
	}
	
	ChallengerInfo toSet;
	
	public void Select(int index)
	{
		UIScrollList scroll = GetComponentInChildren<UIScrollList>();
		int obtainFromIndex = 0;
		// Linear search by weaponIndex; if nothing matches, obtainFromIndex ends equal to Count.
		while (obtainFromIndex < scroll.Count)
		{
			if (scroll.GetItem(obtainFromIndex).gameObject.GetComponent<WeaponDescriptor>().weaponIndex == index)
			{
				break;
			}
			obtainFromIndex++;
		}
		
		// If the list is not resting on the item, the else branch scrolls to it, and a later call
		// can equip.
		if (scroll.SnappedItem != null && scroll.SnappedItem.Index == obtainFromIndex)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			
			if (toSet != null)
			{
				ChallengerScript script = player.GetComponent<ChallengerScript>();
				if (script)
				{
					script.SetChallengerInfo(toSet, false, true, false);
				}
			}
			
			PlayerPrefs.SetInt("equippedWeapon", index);
			
			// Update ignores all input from here until Reset clears used.
			used = true;
			TimeSlowManager.GetTimeSlowManager().Continue();
			
			foreach (Renderer r in player.GetComponentsInChildren<Renderer>())
			{
				r.enabled = true;
			}
			
			GetComponent<UIInteractivePanel>().Dismiss();
			foreach (UIInteractivePanel p in panels)
			{
				p.Dismiss();
			}
			menu.SetActiveRecursively(true);
		}
		else
		{
			scroll.ScrollToItem(obtainFromIndex, 1.0f);
		}
	}
}
