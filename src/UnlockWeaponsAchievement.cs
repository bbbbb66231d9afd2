/*
 * On CheckNow, counts the unlocked weapons in its own list, or in every weapon of the handler when
 * that list is empty. It then reports the count as a percentage of scoreToGetTo.
 */
using UnityEngine;

public class UnlockWeaponsAchievement : GOBTriggeredAchievement {
	

	public WeaponDescriptor[] weaponsToCheck;

	/// <summary>
	/// The field is static, so one handler lookup is shared by all instances.
	/// </summary>
	private static WeaponHandler weaponHandler;
	
	public override void CheckNow() {
		if (!weaponHandler) {
			weaponHandler = GameObject.FindGameObjectWithTag("WeaponHandler").GetComponent<WeaponHandler>();
		}
		
		float numUnlocked = 0;

		WeaponDescriptor[] toCheck;
		
		if (weaponsToCheck.Length>0) {
			toCheck = weaponsToCheck;
		}
		else {
			toCheck = weaponHandler.allWeapons;
		}

		foreach (WeaponDescriptor weapon in toCheck) {
			if (weaponHandler.IsWeaponAvailable(weapon.weaponIndex)) {
				numUnlocked++;
			}
		}

		
		Debug.Log("REPORTED " + achievementID + ": " + (numUnlocked/scoreToGetTo*100));

		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementID, numUnlocked/scoreToGetTo*100, null);
		}
	}
}
