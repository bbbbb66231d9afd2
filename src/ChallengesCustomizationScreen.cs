/*
 * Edits one revenant save slot. SetPlayer loads the record, pushes its values into the radio and
 * toggle controls, brings in the panels and, for a slot with no save, opens the name keyboard.
 * UpdateChallengerInfo reads every control back into ch, applies it to the preview without a
 * weapon or any destruction, refreshes the labels and helmet thumbnails, and saves at once. Update
 * does one-time scroll setup after SetPlayer and re-runs UpdateChallengerInfo whenever the snapped
 * helmet changes.
 */
using UnityEngine;

public class ChallengesCustomizationScreen : MonoBehaviour {

	public UIInteractivePanel[] panels;
	public SwordSelectScript swordSelect;
	public UIScrollList playerRotate;
	public UIScrollList helmetSelect;
	public SpriteText shortName;
	public SpriteText title;
	public SpriteText level;

	/// <summary>
	/// While this is set, UpdateChallengerInfo keeps the loaded helmetType, because the helmet list
	/// has not yet scrolled to it; the next Update clears it.
	/// </summary>
	private bool firstTime = false;

	public ChallengerScript preview;
	public ChallengerScript player;

	public SetChallengerName setNameWindow;
	public ChallengesSelectScreen selectScreen;

	public AudioClip showSound;
	public AudioClip dismissSound;

	public SpriteText name;
	public CustomizationRadioButtons color1;
	public CustomizationRadioButtons color2;
	public CustomizationRadioButtons armorType;
	public CustomizationToggleButton helmetSpikes;
	public CustomizationToggleButton helmetHorns;
	public CustomizationToggleButton helmetTusks;
	public CustomizationToggleButton helmetFeathers;
	public CustomizationRadioButtons bodyType;
	public CustomizationToggleButton hair;
	public CustomizationToggleButton glowingEyes;

	/// <summary>
	/// The level is kept apart from ch so the editor keys can change it; UpdateChallengerInfo
	/// copies it back.
	/// </summary>
	int currentLevel = 0;

	private int loadedCharacter;
	private ChallengerInfo ch;

	/// <summary>
	/// -1 makes the first snapped helmet always count as a change.
	/// </summary>
	int lastSelectedHelmet = -1;

	public void SetPlayer ( int character ) {
		setNameWindow.Clear();
		firstTime = true;
		loadedCharacter = character;
		// This is checked before LoadSavedData, because that call fills a blank slot with defaults
		// without saving them.
		bool setName = !ChallengerScript.HasSaveData(loadedCharacter);
		ch = ChallengerScript.LoadSavedData( loadedCharacter );

		currentLevel = ch.level;

		armorType.SetIndex ( ch.armorType, ch.level );
		color1.SetIndex ( ch.color1, ch.level );
		color2.SetIndex ( ch.color2, ch.level );
		helmetSpikes.SetValue ( ch.helmetSpikes, ch.level );
		helmetHorns.SetValue ( ch.helmetHorns, ch.level );
		helmetTusks.SetValue ( ch.helmetTusks, ch.level );
		helmetFeathers.SetValue ( ch.helmetFeathers, ch.level );
		hair.SetValue ( ch.hair, ch.level );
		glowingEyes.SetValue ( ch.glowingEyes, ch.level );
		bodyType.SetIndex ( ch.bodyType, ch.level );
		// The empty strings make the chars join as text rather than add up as numbers.
		shortName.Text = ch.initial1 + "" + ch.initial2 + "" + ch.initial3;

		BringIn();

		UpdateChallengerInfo();

		if ( setName ) {
			setNameWindow.ShowKeyboard();
		}
	}

	private void BringIn () {
		audio.PlayOneShot( showSound );
		foreach ( UIInteractivePanel panel in panels ) {
			panel.BringIn();
		}
	}
	
	private void Dismiss () {
		audio.PlayOneShot( dismissSound );
		foreach ( UIInteractivePanel panel in panels ) {
			panel.Dismiss();
		}
	}

	public void UpdateChallengerInfo () {
		ch.color1 = color1.GetIndex();
		ch.color2 = color2.GetIndex();
		if ( !firstTime && helmetSelect.SnappedItem != null ) {
			ch.helmetType = helmetSelect.SnappedItem.Index;
		}
		ch.helmetFeathers = helmetFeathers.GetEnabled();
		ch.helmetHorns = helmetHorns.GetEnabled();
		ch.helmetSpikes = helmetSpikes.GetEnabled();
		ch.helmetTusks = helmetTusks.GetEnabled();
		
		ch.armorType = armorType.GetIndex();
		ch.bodyType = bodyType.GetIndex();
		ch.glowingEyes = glowingEyes.GetEnabled();
		ch.hair = hair.GetEnabled();
		
		// shortName must hold at least three characters, one per initial.
		ch.initial1 = shortName.Text[0];
		ch.initial2 = shortName.Text[1];
		ch.initial3 = shortName.Text[2];

		ch.level = currentLevel;

		// Reads 0 when no weapon has been stored.
		ch.weaponIndex = PlayerPrefs.GetInt("equippedWeapon");
		ch.local_SaveDataIndex = loadedCharacter;
		
		preview.SetChallengerInfo( ch, false, false, false ); 

		title.Text = ChallengerScript.GetTitle(ch.level);
		level.Text = "Level " + ch.level;


		ChallengerHelmet[] helmets = helmetSelect.GetComponentsInChildren<ChallengerHelmet>();

		foreach ( ChallengerHelmet helmet in helmets ) {
			helmet.SetHelmet(ch);
		}

		ChallengerScript.SaveChallengerData(ch);
	}

	void Update () {
		// Editor-only keys: "=" raises and "-" lowers currentLevel without bounds, then the record
		// is reapplied and saved.
		if ( Application.isEditor ) {
			if ( Input.GetKeyDown(KeyCode.Equals) ) {
				currentLevel++;
				UpdateChallengerInfo();
			}
			if( Input.GetKeyDown(KeyCode.Minus) ) {
				currentLevel--;
				UpdateChallengerInfo();
			}
		}

		// Turns the player view to item 3, hides every helmet item except 3, then scrolls to the
		// saved helmet. The snap check below then shows the right one.
		if ( firstTime ) {
			firstTime = false;
			lastSelectedHelmet = -1;
			UIScrollList scroll = playerRotate;
			scroll.ScrollToItem( 3, 1f );

			UIScrollList list = helmetSelect;
			for ( int i = 0; i < list.Count; i++ ){
				if ( i != 3 ) {
					list.GetItem( i ).gameObject.SetActiveRecursively( false );
				}
			}
			list.ScrollToItem( ch.helmetType, 1f );
		}
		if ( helmetSelect.SnappedItem != null ) {
			int current = helmetSelect.SnappedItem.Index;
			// Only the snapped helmet stays active. Because firstTime is already cleared,
			// UpdateChallengerInfo now records its index.
			if ( current != lastSelectedHelmet ) {
				lastSelectedHelmet = current;
				UIScrollList list = helmetSelect;
				for ( int i = 0; i < list.Count; i++ ){
					list.GetItem( i ).gameObject.SetActiveRecursively( i == current );
				}
				UpdateChallengerInfo();
			}
		}
	}

	public void Done () {
		Dismiss();
		selectScreen.Show();
	}


}
