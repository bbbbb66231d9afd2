/*
 * Fills a card from a ChallengerInfo or clears it to an empty placeholder. SetData shows only the
 * helmet at index helmetType, SetNoData hides every helmet, and the info is kept for
 * GetChallengerInfo.
 */
using UnityEngine;

public class ChallengerPreviewCard : MonoBehaviour {

	public SpriteText playerName;
	public SpriteText title;
	public SpriteText level;
	

	public ChallengerHelmet[] helmets;

	public GameObject edit;
	public GameObject delete;
	
	public GameObject empty;
	
	private ChallengerInfo challengerInfo;

	public ChallengerInfo GetChallengerInfo() {
		return challengerInfo;
	}


	public void SetNoData() {
		if (edit) {
			edit.SetActiveRecursively(false);
		}
		if (delete) {
			delete.SetActiveRecursively(false);
		}
		if (empty) {
			empty.SetActiveRecursively(true);
		}
		// Clearing the stored info makes GetChallengerInfo return null for an empty card.
		challengerInfo = null;
		for (int i=0; i<helmets.Length; i++) {
			helmets[i].gameObject.SetActiveRecursively(false);
		}
		
		
		playerName.Text = "---";
		
		title.Text = string.Empty;
		level.Text = string.Empty;
	}

	//Set the card up
	public void SetData(ChallengerInfo data, bool destroyUnused) {
		
		if (edit) {
			edit.SetActiveRecursively(true);
		}
		if (delete) {
			delete.SetActiveRecursively(true);
		}
		if (empty) {
			empty.SetActiveRecursively(false);
		}

	    challengerInfo = data;
	
		// Adding string.Empty turns the sum into string joining, so three chars become text such
		// as "ABC" rather than a numeric char sum.
		playerName.Text = data.initial1 + string.Empty + data.initial2 + string.Empty + data.initial3;
		
		title.Text = ChallengerScript.GetTitle(data.level);
		level.Text = "Level " + data.level;
		
		for (int i=0; i<helmets.Length; i++) {
			// A helmetType outside the array range shows no helmet at all.
			if (i==data.helmetType) {
				helmets[i].gameObject.SetActiveRecursively(true);
				helmets[i].SetHelmet(data);
			} else {
				// With destroyUnused set, the helmet objects not chosen are destroyed instead of
				// hidden.
				if (destroyUnused) {
					if (helmets[i]) {
						Destroy(helmets[i].gameObject);
					}
				} else {
					helmets[i].gameObject.SetActiveRecursively(false);
				}
			}
		}

	}
}
