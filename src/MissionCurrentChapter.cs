/*
 * Builds one button per mission across all parts of a book, laid out in a row under this object.
 * Each button uses the locked, on or off prefab depending on its index. SetSelection swaps the old
 * selection back to off and the new one to on. It indexes buttons directly, so ResetButtons must
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;

//Displays all missions
//Where you are is on, ones you're done with are in off,
//And locked locks out some of them

public class MissionCurrentChapter : MonoBehaviour {
	
	/// <summary>
	/// Defaults to 0, which places every button at x = 0.
	/// </summary>
	[HideInInspector]
	public float spacing = 0.0f;
	
	public GameObject on;
	public GameObject off;
	public GameObject locked;
	
	private List<GameObject> buttons;
	private List<MissionDescriptor> missions;
	
	private int selected;
	
	void Start () {	
		missions = new List<MissionDescriptor>();
		buttons = new List<GameObject>();
	}
	
	public void SetSelection(int currentMission){
		Destroy(buttons[selected]);
		buttons[selected] = createButton(off, selected);
		
		selected = currentMission;
		
		Destroy(buttons[selected]);
		buttons[selected] = createButton (on, selected);
	}	
	
	public void ResetButtons(BookDescriptor book, int currentMission, int lockedStartAt){
		selected = currentMission;
		
		missions.Clear();
		
		for (int i = 0; i < buttons.Count; i++)
			Destroy(buttons[i]);
		buttons.Clear();
		
		for (int i = 0; i < book.parts.Length; i++)
		{
			PartDescriptor part = book.parts[i];
			for (int j = 0; j < part.missions.Length; j++)
			{
				MissionDescriptor mission = part.missions[j];
				missions.Add(mission);
			}
		}
		
		for (int i = 0; i < missions.Count; i++)
		{
			// Locked is checked first, so a current mission at or past lockedStartAt still shows
			// as locked.
			if (i >= lockedStartAt)
			{
				buttons.Add(createButton(locked, i));
			}
			else if (i == currentMission)
			{
				buttons.Add(createButton(on, i));
			}
			else
			{
				buttons.Add(createButton (off, i));
			}
		}
	}
	
	private GameObject createButton(GameObject prefab, int idx)
	{
		//Compute X value
		float x = (missions.Count/2-idx)*spacing;
		//Y and Z = 0
		Vector3 pos = new Vector3(x, 0.0f, 0.0f);
		GameObject created = Instantiate(prefab) as GameObject;
		created.transform.parent = transform;
		created.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		created.transform.localRotation = Quaternion.identity;
		created.transform.localPosition = pos;
		
		return created;
	}
	
}
