/*
 * Drives a book's mission-select panel. SetBook fills a scroll list with the book's unlocked
 * missions and preselects one. Update turns the item the list snaps to into the current selection,
 * and StartMission loads the chosen level. A jump of several items is walked one step per snap.
 * Select brings the panels in and switches the map lights off after a delay, and DismissAll
 * reverses this; Escape triggers DismissAll while the panel is visible. Awake must run before
 * SetBook, because it looks up the scroll list.
 */
using UnityEngine;

public class MapDetail : MonoBehaviour {
	
	public UIInteractivePanel missionDetails, missionSelect, bookCover;
	public GameObject currentMissionIcon, back;
	public MeshRenderer coverArt;
	public UIInteractivePanel questionMark;
	public ToggleMapInstructions toggleInstructions;
	public AudioClip transitionSound;
	public GameObject arrowLeft, arrowRight;
	public MissionCurrentChapter buttons;
	public LevelImageTransitions bgTransition;
	public Light[] mapLights;
	public Texture2D tempBookTextureDeleteLater;
	
	private MissionDescriptor lastSelection, currentSelection;
	private UIScrollList scroll;
	
	private BookDescriptor book;
	/// <summary>
	/// Starts true so that Escape does nothing until SetBook shows the panel.
	/// </summary>
	private bool dismissed = true;
	
	private float bringInAt = Mathf.Infinity;
	/// <summary>
	/// Mathf.Infinity means no pending switch-off. Select sets a real time, and Update sets it back
	/// to infinity after firing once.
	/// </summary>
	private float turnLightsOffAt = Mathf.Infinity;
	
	private void Awake () {
		scroll = missionSelect.GetComponentInChildren<UIScrollList>();
	}
	
	public void SetBook (BookDescriptor currentBook) {
		dismissed = false;
		if (back) {
			back.SetActiveRecursively(false);
		}
		// The question mark is dismissed only when instructions exist too.
		if (toggleInstructions) {
			toggleInstructions.Dismiss ();
			questionMark.Dismiss ();
		}
		if (bgTransition) {
			if (tempBookTextureDeleteLater) {
				bgTransition.TransitionTo (tempBookTextureDeleteLater);
			} else {
				bgTransition.TransitionTo ();
			}
		}
		
		// Cleared before the list is rebuilt, so Update never compares against items from the
		// previous book.
		currentSelection = null;
		lastSelection = null;
		scroll.ClearList (true);
		book = currentBook;
		coverArt.renderer.material.mainTexture = book.bookCover;
		
		// Missions whose index is above this stored value are left out of the list; the value
		// defaults to 1.
		int lastMission = JCloudData.GetIntMax ("lastMission", 1);
		int index = 1;
		int closestTo = 1;
		GameObject preselected = null;
		for (int i = 0; i < book.parts.Length; i++) {
			PartDescriptor part = book.parts[i];
			for (int j = 0; j < part.missions.Length; j++) {
				MissionDescriptor mission = part.missions[j];
				if (i == 0 && j == 0) {
					// Runs once, on the book's first mission. The count runs from that mission up
					// to lastMission: first index 5 and lastMission 7 give 3.
					buttons.ResetButtons (currentBook, 0, lastMission - mission.missionIndex + 1);
				}
				if (mission.missionIndex > lastMission) {
					continue;
				}
				GameObject missionObject = (GameObject)Instantiate(mission.gameObject);
				scroll.AddItem (missionObject);
				// A mission matching the saved current mission is always preselected and replaces
				// any earlier pick. Otherwise the first mission equal to lastMission is used.
				if (PlayerPrefs.GetInt ("currentMission") == mission.missionIndex) {
					preselected = missionObject;
				} else if (preselected == null && mission.missionIndex == lastMission) {
					preselected = missionObject;
					closestTo = mission.missionIndex;
				}
			}
		}
		if (preselected) {
			int preselectedIndex = preselected.GetComponent<UIListItemContainer>().Index;
			currentSelection = preselected.GetComponent<MissionDescriptor>();
			scroll.ScrollToItem (preselected.GetComponent<UIListItemContainer>(), 0.1f);
			buttons.SetSelection (preselectedIndex);
			// Each arrow shows only when there is an item on its side.
			arrowLeft.SetActiveRecursively (preselectedIndex > 0);
			arrowRight.SetActiveRecursively (preselectedIndex < scroll.Count - 1);
		} else {
			scroll.ScrollToItem (0, 0);
		}
	}
	
	/// <summary>
	/// Stores the chosen level and mission number in PlayerPrefs, then switches to the loading
	/// scene. It does nothing while no mission is selected, which includes the time during a drag,
	/// when Update has cleared the selection.
	/// </summary>
	public void StartMission () {
		if (currentSelection != null) {
			PlayerPrefs.SetString ("toLoad", currentSelection.level);
			PlayerPrefs.SetInt ("currentMission", currentSelection.missionIndex);
			Application.LoadLevel ("loadingscene");
		}
	}
	
	public void Select () {
		// The lights go off 0.75 seconds later; Update does the check.
		turnLightsOffAt = Time.time + 0.75f;
		missionSelect.BringIn ();
		bookCover.BringIn ();
		if (currentSelection) {
			scroll.ScrollToItem (currentSelection.gameObject.GetComponent<UIListItemContainer>().Index, 0.2f);
		}
	}
	
	/// <summary>
	/// Both step methods clamp to the ends of the list and need currentSelection to be set. Update
	/// then commits whichever item the list snaps to.
	/// </summary>
	public void ForwardOne () {
		scroll.ScrollToItem (Mathf.Min (currentSelection.gameObject.GetComponent<UIListItemContainer>().Index + 1, scroll.Count - 1), 0.2f);
	}
	
	public void BackOne () {
		scroll.ScrollToItem (Mathf.Max (currentSelection.gameObject.GetComponent<UIListItemContainer>().Index - 1, 0), 0.2f);
	}
	
	public void Update () {
		if (!dismissed && Input.GetKeyUp (KeyCode.Escape)) {
			DismissAll ();
		}
		if (scroll.SnappedItem != null) {
			MissionDescriptor candidate = scroll.SnappedItem.gameObject.GetComponent<MissionDescriptor>();
			int lastOffset = 0;
			if (currentSelection != null) {
				// Signed distance, in items, from the current selection to the snapped item.
				lastOffset = scroll.SnappedItem.Index - currentSelection.gameObject.GetComponent<UIListItemContainer>().Index;
			}
			// A jump of more than one item is taken one step at a time. With current 2 and snapped
			// 5 the offset is 3 and its sign is 1, so the list scrolls to 3 and the check repeats
			// on the next snap.
			if (currentSelection != null && Mathf.Abs (lastOffset) > 1) {
				scroll.ScrollToItem (currentSelection.gameObject.GetComponent<UIListItemContainer>().Index + lastOffset / Mathf.Abs (lastOffset), 0.2f);
			
			} else if (currentSelection != candidate) {
				// The selection is cleared first. While the user drags, no mission stays selected;
				// the new one is committed only once dragging stops.
				currentSelection = null;
				if (!scroll.IsDragging) {
					buttons.SetSelection (scroll.SnappedItem.Index);
					currentSelection = candidate;
					arrowLeft.SetActiveRecursively (scroll.SnappedItem.Index > 0);
					arrowRight.SetActiveRecursively (scroll.SnappedItem.Index < scroll.Count - 1);
					
					if (audio != null && transitionSound != null) {
						audio.PlayOneShot (transitionSound);
					}
					
					lastSelection = currentSelection;
				}
			}
		}
		if (Time.time > turnLightsOffAt) {
			turnLightsOffAt = Mathf.Infinity;
			foreach (Light light in mapLights) {
				if (light) {
					light.enabled = false;
				}
			}
		}
	}
	
	public bool IsVisible () {
		return !dismissed;
	}
	
	public void SelectMission (MissionDescriptor selection) {
		scroll.ScrollToItem (selection.GetComponent<UIListItemContainer>(), 0.2f);
	}
	
	/// <summary>
	/// Restores what SetBook and Select changed: the back button, the question mark, the background
	/// and the lights. It also cancels any pending light timer. Outside the map scene it requests
	/// the map through the loading scene.
	/// </summary>
	public void DismissAll () {
		if (back) {
			back.SetActiveRecursively(true);
		}
		if (questionMark) {
			questionMark.BringIn ();
		}
		if (bgTransition) {
			bgTransition.DismissAll ();
		}
		foreach (Light light in mapLights) {
			if (light) {
				light.enabled = true;
			}
		}
		if (Application.loadedLevelName != "mapscene") {
			PlayerPrefs.SetString ("toLoad", "mapscene");
			Application.LoadLevel("loadingscene");
		}
		missionDetails.Dismiss ();
		dismissed = true;
		bringInAt = Mathf.Infinity;
		turnLightsOffAt = Mathf.Infinity;
		missionSelect.Dismiss ();
		bookCover.Dismiss ();
	}
}
