using UnityEngine;
using System.Collections.Generic;

//Gets the states of weapons
public class WeaponHandler : MonoBehaviour {

	public WeaponDescriptor[] allWeapons;
	
	void Start () {
	}
	
	public bool IsWeaponAvailable(int weaponIndex){
		// A weapon is unlocked when the key exists; the stored value is not read and is rewritten
		// to 0 each time it is found.
		if (JCloudData.HasKey("weaponUnlock" + weaponIndex))
		{
			JCloudData.SetInt("weaponUnlock" + weaponIndex, 0);
		
			return true;
		}
		
		return false;
	}
	
	public void UnlockWeapon(int weaponIndex){
		// Unlocking also makes this weapon the equipped one.
		JCloudData.SetInt("weaponUnlock" + weaponIndex, 0);
		PlayerPrefs.SetInt("equippedWeapon", weaponIndex);
	}
	
	//Returns all weapons that are available to the user
	public List<WeaponDescriptor> GetAvailableWeapons(){
		//Check database for available weapons
		List<WeaponDescriptor> weaponAvailable = new List<WeaponDescriptor>();
			
		for (int i = 0; i < allWeapons.Length; i++)
		{
			// In the editor, library and puzzle weapons count as available even without a key.
			if (IsWeaponAvailable(allWeapons[i].weaponIndex) || (Application.isEditor && (allWeapons[i].isLibraryUnlock || allWeapons[i].isPuzzleUnlock)))
			{
				weaponAvailable.Add(allWeapons[i]);
			}
		}
		
		return weaponAvailable;
	}
	
	public List<WeaponDescriptor> GetLockedLibraryWeapons(){
		//Check database for available weapons
		List<WeaponDescriptor> weaponAvailable = new List<WeaponDescriptor>();
			
		for (int i = 0; i < allWeapons.Length; i++)
		{
			// Collects the locked weapons that are library unlocks or can become one.
			if (!IsWeaponAvailable(allWeapons[i].weaponIndex))
			{
				if (allWeapons[i].isLibraryUnlock || allWeapons[i].canBeLibraryUnlock)
				{
					weaponAvailable.Add(allWeapons[i]);
				}
			}
		}
		
		return weaponAvailable;
	}
	
	//Returns all the weapons that the user can see, regardless of wheter or not they've unlocked it
	public List<WeaponDescriptor> GetAllWeapons(){
		List<WeaponDescriptor> weaponsAvailable = new List<WeaponDescriptor>();
		
		for (int i = 0; i < allWeapons.Length; i++)
		{
			bool shouldAdd = true;
		
			// A weapon is hidden only when it is marked show-only-when-unlocked and is still
			// locked.
			if (allWeapons[i].showOnlyWhenUnlocked && !IsWeaponAvailable(allWeapons[i].weaponIndex))
			{
				shouldAdd = false;
			}
			
			if (shouldAdd)
			{
				weaponsAvailable.Add(allWeapons[i]);
			}
		}
		
		return weaponsAvailable;
	}
	
	public int GetNumUnlockable(){
		//Get total range
		int counter = 0;
		for (int i = 0; i < allWeapons.Length; i++)
		{	
			// Counts locked weapons that are not puzzle unlocks, leaving out weapons that are only
			// library unlocks. For example, a weapon with isLibraryUnlock true and
			// canBeLibraryUnlock false is skipped, while one with both true is counted while
			// locked.
			if (!allWeapons[i].isLibraryUnlock || allWeapons[i].canBeLibraryUnlock)
			{
				if (!allWeapons[i].isPuzzleUnlock && !IsWeaponAvailable(allWeapons[i].weaponIndex))
				{
					counter++;
				}
			}
		}
		
		return counter;
	}
	
	/// <summary>
	/// A linear search that matches weaponIndex, not the array position, and returns the first
	/// match or null.
	/// </summary>
	public WeaponDescriptor GetWeaponByID(int weaponIndex){
		for (int i = 0; i < allWeapons.Length; i++)
		{
			if (allWeapons[i].weaponIndex == weaponIndex)
				return allWeapons[i];
		}

		return null;
	}
}
