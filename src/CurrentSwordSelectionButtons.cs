/*
 * Builds a centred row with one button per weapon from the WeaponHandler, using the on prefab when
 * a weaponUnlock key exists for that weapon and off otherwise, plus a selection marker that
 * SetSelection moves over the chosen slot. Slot x is (weapons.Count / 2 - index) * spacing, using
 * integer division.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentSwordSelectionButtons : MonoBehaviour {
	public float spacing;
	
	public GameObject on;
	public GameObject off;
	public GameObject selection;
	
	private List<GameObject> buttons;
	private List<WeaponDescriptor> weapons;
	
	private int selected = 0;

	// Use this for initialization
	void Start () {
		weapons = new List<WeaponDescriptor>();
		buttons = new List<GameObject>();

		// Created before ResetButtons fills the lists, so the marker sits at x 0 and is not in
		// buttons for ResetButtons to destroy.
		selection = createButton(selection, 0);
		ResetButtons();
		
		SetSelection(0);
	}
	
	public void SetSelection(int currentWeapon) {
		selected = currentWeapon;
		
		// With 5 weapons and spacing 2, index 0 gives x 4 and index 4 gives x -4.
		float x_delta = (weapons.Count / 2 - currentWeapon) * spacing;
		Vector3 pos = new Vector3(x_delta, 0, 0);
		selection.transform.localPosition = pos;
	}
	
	public void ResetButtons() {
		WeaponHandler handler = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();

		weapons.Clear();
		
		for (int i = 0; i < buttons.Count; i ++) {
			Destroy(buttons[i]);
		}
		buttons.Clear();
		
		weapons.AddRange(handler.GetAllWeapons());

		for (int i = 0; i < weapons.Count; i ++) {
			if (JCloudData.HasKey("weaponUnlock" + weapons[i].weaponIndex)) {
				buttons.Add(createButton(on, i));
			} else {
				buttons.Add(createButton(off, i));	
			}
		}
	}
	
	GameObject createButton(GameObject prefab, int index) {
		float x_delta = (weapons.Count / 2 - index) * spacing;
		Vector3 pos = new Vector3(x_delta, 0, 0);
		
		GameObject newButton = (GameObject)Instantiate(prefab);
		newButton.transform.parent = transform;
		newButton.transform.localScale = new Vector3(1, 1, 1);
		newButton.transform.localRotation = Quaternion.identity;	
		newButton.transform.localPosition = pos;
		return newButton;
	}	
	
}
