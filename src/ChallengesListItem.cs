/*
 * One row of a challenge list, showing a revenant's name, title, level and score, or a placeholder
 * when the level is negative. Rows created with toggle true are selectable friends for sending;
 * the others offer to reject the player through the confirm screen. Update fills placeholder rows
 * from leaderboard data once the gcLoadedFriendLeaderboards key exists, and copies a matching
 * friend's avatar into the icon.
 */
using UnityEngine;
using System.Text;

public class ChallengesListItem : ConfirmScreenCaller {

	public ChallengerInfo associatedInfo;

	public Renderer icon;
	public Renderer iconSelected;
	public Renderer iconDeselected;
	public Renderer iconReject;

	public SpriteText name;
	public SpriteText score;

	public AudioClip toggleOnSound;
	public AudioClip toggleOffSound;
	public AudioClip requestPlayerDataSound;

	/// <summary>
	/// Cleared once a matching friend's image has been applied.
	/// </summary>
	bool setImage = false;
	bool selected = false;

	bool isToggleable = false;

	public void SetData ( ChallengerInfo info, bool toggle ) {
		ResetData( info );
		setImage = true;
		isToggleable = toggle;

		if ( toggle ) {
			iconReject.GetComponent<SpriteText>().Text = string.Empty;
			iconDeselected.renderer.enabled = true;
		}

		// A negative level marks a placeholder whose data Update loads later.
		if ( info.level < 0 ) {
			foundData = false;
		}
	}

	public bool IsSelected () {
		return selected;
	}

	public void SetSelected ( bool s ) {
		selected = s;
		iconSelected.renderer.enabled = s;
		iconDeselected.renderer.enabled = !s;
	}

	public void ToggleSelected () {
		SetSelected(!selected);
		if ( selected ) {
			audio.PlayOneShot(toggleOnSound);
		} else {
			audio.PlayOneShot(toggleOffSound);
		}
	}

	void ResetData ( ChallengerInfo info ) {
		associatedInfo = info;
		StringBuilder nameStr = new StringBuilder();
		if ( info.level < 0 ) {
			// The placeholder text depends on the current leaderboard; the score stays blank until
			// Update fills it.
			if ( GameCenterPlugin.currentLeaderboard == 0 ) {
				nameStr.Append("Eternal High Score");
			} else {
				nameStr.Append("No Revenant Found");
			}
			score.Text = string.Empty;
		} else {
			nameStr.Append ( info.initial1 ).Append(info.initial2).Append(info.initial3)
				.Append(" ").Append(ChallengerScript.GetTitle ( info.level ))
					.Append( " - LV " ).Append( info.level );
			// "n0" adds group separators and drops decimals, so 1234567 becomes 1,234,567 in an
			// English culture.
			score.Text = info.score.ToString("n0");
		}
		name.Text = nameStr.ToString();
	}

	public void RequestPlayerInfo () {
		audio.PlayOneShot(requestPlayerDataSound);
		GameCenterPlugin.ShowPlayerData( associatedInfo.playerID );
	}

	/// <summary>
	/// Starts true; SetData clears it for placeholder rows so Update loads each one only once.
	/// </summary>
	bool foundData = true;
	void Update () {
		if ( !foundData && PlayerPrefs.HasKey( "gcLoadedFriendLeaderboards" ) ) {
			foundData = true;
			ChallengerInfo unpackedInfo = new ChallengerInfo();
			int size = 0;
			ulong packedStats = GameCenterPlugin.GetPlayerHighScoreContext(associatedInfo.playerID); 
			long actualScore = GameCenterPlugin.GetPlayerHighScoreScore(associatedInfo.playerID);
			// On leaderboard 1 the score context is unpacked into a full record and the row is
			// redrawn with the real score. Otherwise only the two labels change.
			if ( GameCenterPlugin.currentLeaderboard == 1 ) {
				LeaderboardTracker.Unpack(packedStats, ref size, ref unpackedInfo);
				unpackedInfo.score = actualScore;
				unpackedInfo.playerID = associatedInfo.playerID;
				ResetData(unpackedInfo);
			} else {
				name.Text = "Eternal High Score";
				score.Text = actualScore.ToString("n0");
			}
		}

		if ( setImage && Social.localUser.authenticated ) {
			foreach ( UnityEngine.SocialPlatforms.IUserProfile user in Social.localUser.friends ) {
				// Ids are compared ignoring case. A row with no image yet is retried on later
				// frames.
				if ( string.Equals ( user.id, associatedInfo.playerID, System.StringComparison.CurrentCultureIgnoreCase ) ) {
					if ( user.image != null ) {
						icon.material.mainTexture = user.image;
						setImage = false;
					}
				}
			}
		}
	}

	public override void Confirmed ()
	{
		RejectChallengesByID( associatedInfo.playerID );
		LeaderboardTracker tracker = FindObjectOfType(typeof(LeaderboardTracker)) as LeaderboardTracker;
		tracker.RemoveChallenge(associatedInfo.playerID);
	}

	public override void Declined ()
	{
	}


	/// <summary>
	/// Send rows toggle their selection; received rows ask for confirmation, which leads to
	/// Confirmed.
	/// </summary>
	public void ToggleButton (  ) {
		
		if ( isToggleable ) {
			ToggleSelected();
		} else {
			ConfirmScreenScript.Show( "Reject all challenges from this player?", this );
		}
	}

	void RejectChallengesByID ( string playerID ) {
		Debug.Log ( "Rejecting all players with id: " + playerID );
	}

}
