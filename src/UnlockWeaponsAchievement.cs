using UnityEngine;

/// <summary>
/// Reports how many weapons are unlocked out of scoreToGetTo.
/// </summary>
public class UnlockWeaponsAchievement : GOBTriggeredAchievement {
	

	public WeaponDescriptor[] weaponsToCheck;

	/// <summary>
	/// Static, so every instance shares the first handler found.
	/// </summary>
	private static WeaponHandler weap;
	
	public override void CheckNow() {
		if (!weap) {
			weap = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
		}
		
		float numUnlocked = 0;

		WeaponDescriptor[] toCheck;
		
		// An empty list means every weapon counts.
		if (weaponsToCheck.Length>0) {
			toCheck = weaponsToCheck;
		}
		else {
			toCheck = weap.allWeapons;
		}

		foreach (WeaponDescriptor wep in toCheck) {
			if (weap.IsWeaponAvailable(wep.weaponIndex)) {
				numUnlocked++;
			}
		}

		
		// Example: 3 unlocked with scoreToGetTo 6 gives 50.
		Debug.Log("REPORTED " + achievementID + ": " + (numUnlocked/scoreToGetTo*100));

		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementID, numUnlocked/scoreToGetTo*100, null);
		}
	}
}
