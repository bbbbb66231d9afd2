/*
 * Makes its toggle buttons behave as one radio group and keeps the selected index.
 */
using UnityEngine;

public class CustomizationRadioButtons : MonoBehaviour {
	
	public CustomizationToggleButton[] buttons;
	int selected = 0;
	
	// Use this for initialization
	void Awake () {
		foreach ( CustomizationToggleButton button in buttons ) {
			button.owner = this;
		}
	}
	
	/// <summary>
	/// Switches off every other button. A button from outside the group turns all of them off and
	/// leaves the index unchanged.
	/// </summary>
	public void UpdateSelections ( CustomizationToggleButton pressed ) {
		
		for ( int i = 0; i < buttons.Length; i++ ) {
			CustomizationToggleButton check = buttons[i];
			if ( check == pressed ) {
				selected = i;
			} else {
				check.SetValue(CustomizationToggleButton.OFF);
			}
		}

	}

	public int GetIndex () {
		return selected;
	}

	/// <summary>
	/// An index out of range leaves every button off but is still returned by GetIndex.
	/// </summary>
	public void SetIndex ( int index, int currentLevel ) {
		selected = index;

		for ( int i = 0; i < buttons.Length; i++ ) {
			buttons[i].SetValue(index == i? CustomizationToggleButton.ON : CustomizationToggleButton.OFF, currentLevel);
		}
	}
}
