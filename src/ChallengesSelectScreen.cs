/*
 * Shows one preview card per save slot and routes the player's choice. Editing a slot, or picking
 * a slot with no save, opens the customization screen, while a saved slot goes to the sword select
 * and the challenge list. Deletion waits in toDelete until the confirm screen calls Confirmed.
 */
using UnityEngine;

public class ChallengesSelectScreen : ConfirmScreenCaller {

	public UIInteractivePanel[] panels;
	public ChallengesCustomizationScreen customizationScreen;
	public ChallengerPreviewCard[] saveCards;

	public ChallengesListScript challengeList;

	/// <summary>
	/// Makes Dismiss ignore further presses until Show runs again.
	/// </summary>
	bool visible = false;

	void Start () {
		Show();
	}

	public void Show () {

		visible = true;

		foreach ( UIInteractivePanel panel in panels ) {
			panel.BringIn();
		}
		// Card i shows save slot i.
		for ( int i = 0; i < saveCards.Length; i++ ) {
			if ( ChallengerScript.HasSaveData(i) ) {
				ChallengerInfo info = ChallengerScript.LoadSavedData(i);
				saveCards[i].SetData( info, false );
			} else {
				saveCards[i].SetNoData();
			}
		}
	}

	void Done ( int selection ) {
		customizationScreen.swordSelect.SetChallengerInfo( ChallengerScript.LoadSavedData(selection) );
		challengeList.Show();
	}


	/// <summary>
	/// -1 means nothing is pending, and Confirmed resets it in both cases.
	/// </summary>
	int toDelete = -1;
	public override void Confirmed ()
	{
		if ( toDelete != -1 ) {
			ChallengerScript.DeleteRevenant(toDelete);
			// Reloads the cards so the deleted slot appears empty.
			Show();
		}
		toDelete = -1;
	}

	public override void Declined ()
	{
	}

	void Delete ( int slot ) {
		toDelete = slot;
		ConfirmScreenScript.Show ( "Delete this revenant?", this );
	}

	void Dismiss ( int selected, bool edit ) {
		if ( visible ) {
			visible = false;
			foreach ( UIInteractivePanel panel in panels ) {
				panel.Dismiss();
			}
			if ( edit || !ChallengerScript.HasSaveData( selected ) ) {
				customizationScreen.SetPlayer ( selected );
			} else {
				Done ( selected );
			}
		}
	}

	public void Select0 () {
		Dismiss(0, false);
	}

	public void Select1 () {
		Dismiss(1, false);
	}

	public void Select2 () {
		Dismiss(2, false);
	}

	public void Edit0 () {
		Dismiss(0, true);
	}

	public void Edit1 () {
		Dismiss(1, true);
	}

	public void Edit2 () {
		Dismiss(2, true);
	}

	public void Delete0 () {
		Delete(0);
	}

	public void Delete1 () {
		Delete(1);
	}

	public void Delete2 () {
		Delete(2);
	}

}
