/*
 * Works in one of two modes chosen by sendUI. In list mode it listens to the LeaderboardTracker
 * and keeps listItems sorted by score as challenges arrive or are removed. In send mode Show adds
 * a selectable placeholder for each friend without a row, Update shows the selected count, and
 * Done sends challenges to the ticked friends. Both modes rebuild the scroll list from listItems
 * through SetScrollList, which shows the nochallenges object when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class ChallengesListScript : ChallengeListener {
	public UIInteractivePanel[] panels;
	public ChallengesSelectScreen challengeScreen;

	public ChallengesListItem item;
	public OutroScript outro;
	
	public GameObject disconnected;
	public GameObject nochallenges;
	public UIScrollList scroll;

	public bool sendUI;

	public SpriteText friendsSelected;
	public SpriteText sendText;

	public SpriteText score;
	
	public AudioClip showSound;
	public AudioClip dismissSound;
	public AudioClip selectAllSound;
	public AudioClip deselectAllSound;
	public AudioClip sendSound;
	public AudioClip sendFailSound;

	bool visible = false;
	/// <summary>
	/// Together with visible, this delays scroll rebuilds from tracker events until Show has run.
	/// </summary>
	bool didAuthenticate = false;
	LeaderboardTracker tracker;
	/// <summary>
	/// Rows live here across both modes; only RemovedChallenge destroys them.
	/// </summary>
	List<ChallengesListItem> listItems;

	void Awake () {
		listItems = new List<ChallengesListItem>();
		if ( !sendUI ) {
			tracker = FindObjectOfType( typeof( LeaderboardTracker ) ) as LeaderboardTracker;
			// Only list mode listens for tracker changes; in send mode tracker stays null.
			tracker.AddChallengeListener( this );
		}
	}

	public void Show () {
		
		// In list mode Done dismisses and resets the sword select; in send mode it would send to
		// the friends still ticked, so only the send press calls it there.
		if ( !sendUI ) {
			Done();
		}

		foreach ( UIInteractivePanel panel in panels ) {
			panel.BringIn();
		}
		if ( sendUI ) {
			friendsSelected.Text = "0 Selected";
			sendText.gameObject.SetActiveRecursively(true);
			sendText.Text = "0";
			score.Text = "";
			foreach ( Renderer rend in sendText.gameObject.GetComponentsInChildren<Renderer>() ) {
				rend.material.color = new Color(0.7294118f, 0.3803922f, 1f);
			}
			// A friend who already has a row is reactivated rather than duplicated. A new friend
			// gets a level -1 placeholder at the front, which loads its own data later.
			foreach ( IUserProfile user in Social.localUser.friends ) {
				bool found = false;
				foreach ( ChallengesListItem challenger in listItems ) {
					if ( user.id == challenger.associatedInfo.playerID ) {
						found = true;
						challenger.gameObject.SetActiveRecursively(true);
						break;
					}
				}
				if ( found == false ) {
					ChallengesListItem newItem = Instantiate ( item ) as ChallengesListItem;
					ChallengerInfo info = new ChallengerInfo();
					info.playerID = user.id;
					info.level = -1;
					newItem.SetData( info, true );
					newItem.gameObject.SetActiveRecursively(true);
					listItems.Insert ( 0, newItem );
				}
			}
		}

		SetScrollList();
		
		didAuthenticate = true;
		visible = true;
	}

	public void Dismiss () {
		audio.PlayOneShot( dismissSound );
		visible = false;
		foreach ( UIInteractivePanel panel in panels ) {
			panel.Dismiss();
		}
	}

	public void Back () {
		Dismiss();
		if ( sendUI ) {
			outro.Show();
		} else {
			challengeScreen.Show();
		}
	}

	public void Done () {
		if ( sendUI ) {
			List<string> selectedPlayerIDs = new List<string>();

			foreach ( ChallengesListItem challenger in listItems ) {
				if ( challenger.IsSelected() ) {
					selectedPlayerIDs.Add(challenger.associatedInfo.playerID);
				}
			}		

			// At least one friend must be ticked. The screen goes back to the outro, and then the
			// ids are sent.
			if ( selectedPlayerIDs.Count > 0 ) {
				audio.PlayOneShot(sendSound);
				Back();
				
				string[] challenges = selectedPlayerIDs.ToArray();
				GameCenterPlugin.SendChallenges ( ref challenges, selectedPlayerIDs.Count );
			} else {
				audio.PlayOneShot( sendFailSound );
			}
		} else {
			Dismiss();
			challengeScreen.customizationScreen.swordSelect.suppressStart = false;
			challengeScreen.customizationScreen.swordSelect.Reset();
		}
	}

	public void BackFromSwordSelect () {
		challengeScreen.customizationScreen.swordSelect.Dismiss();
		Back();
	}

	void SetScrollList() {
		// Returns to the previously snapped item after the rebuild, or to item 0.
		int lastScroll = 0;
		if ( scroll.SnappedItem != null ) {
			lastScroll = scroll.SnappedItem.Index;
		}
		// Items persist in listItems in both modes, so they are only taken out of the list.
		scroll.ClearList(false);
		for ( int i = 0; i < listItems.Count; i++ ) {
			scroll.AddItem( listItems[i].gameObject );
		}
		if ( listItems.Count <= 0 ) {
			nochallenges.SetActiveRecursively( true );
			scroll.gameObject.SetActiveRecursively( false );
		} else {
			scroll.ScrollToItem( lastScroll, 1f );
			scroll.gameObject.SetActiveRecursively( true );
			nochallenges.SetActiveRecursively( false );
		}
	}

	void Update () {
		if ( sendUI ) {
			int numSelected = 0;
			foreach ( ChallengesListItem challenger in listItems ) {
				UIList.ListItem listItem = scroll.GetItem( challenger.gameObject );
				// Rows missing from the scroll list always count; rows in it count only while on
				// screen.
				if ( listItem == null || listItem.OnScreen ) {
					if ( challenger.IsSelected() ) {
						numSelected++;
					}
				}
			}
			string selectedLabel = numSelected + " Selected";
			if ( !string.Equals ( friendsSelected.Text, selectedLabel ) ) {
				friendsSelected.Text = selectedLabel;
			}
			string countLabel = numSelected.ToString();
			if ( !string.Equals ( countLabel, sendText.Text ) ) {
				// The counter is hidden when nothing is selected.
				if ( numSelected == 0 ) {
					sendText.gameObject.SetActiveRecursively(false);
				} else {
					sendText.gameObject.SetActiveRecursively(true);
				}
				sendText.Text = countLabel;
				foreach ( Renderer rend in sendText.gameObject.GetComponentsInChildren<Renderer>() ) {
					rend.material.color = new Color(0.7294118f, 0.3803922f, 1f);
				}
			}
		}
	}

	public void SelectAll () {
		audio.PlayOneShot( selectAllSound );
		foreach ( ChallengesListItem challenger in listItems ) {
			challenger.SetSelected( true );
		}
	}

	public void DeselectAll () {
		audio.PlayOneShot( deselectAllSound );
		foreach ( ChallengesListItem challenger in listItems ) {
			challenger.SetSelected( false );
		}
	}

	public override void AddedChallenge (ChallengerInfo ch)
	{
		// Inserts before the first row with a higher score, giving ascending order. Equal scores
		// go after existing ones, and a new highest score goes at the end.
		int index = listItems.Count;
		for ( int i = 0; i < listItems.Count; i++ ) {
			if ( ch.score < listItems[i].associatedInfo.score ) {
				index = i;
				break;
			}
		}
		ChallengesListItem newItem = Instantiate ( item ) as ChallengesListItem;
		newItem.SetData(ch, false);
		listItems.Insert( index, newItem );
		if ( visible && didAuthenticate ) {
			SetScrollList();
		}

	}

	public override void RemovedChallenge (ChallengerInfo ch)
	{
		for ( int i = 0; i < listItems.Count; i++ ) {
			// Only the first row with a matching challengeID is destroyed.
			if ( listItems[i].associatedInfo.challengeID == ch.challengeID ) {
				Destroy ( listItems[i].gameObject );
				listItems.RemoveAt ( i );
				break;
			}
		}
		if ( visible && didAuthenticate ) {
			SetScrollList();
		}
	}
	
}
