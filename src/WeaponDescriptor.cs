/*
 * Holds per-weapon data read by WeaponHandler's filters. SelectWeapon passes weaponIndex to
 * SwordSelectScript on the object tagged SwordSelection, or to SwordUnlockListScript when there is
 * none.
 */
using UnityEngine;

public class WeaponDescriptor : MonoBehaviour {
	
	/// <summary>
	/// Weight categories compared against weightType.
	/// </summary>
	public const int LIGHT = 1;
	public const int MEDIUM = 2;
	public const int HEAVY = 3;
	public const int LIBRARY = 4;
	
	public SwordDescription weapon;
	/// <summary>
	/// The id used for unlock keys and lookups, separate from the position in any array.
	/// </summary>
	public int weaponIndex;
	public int cost; //Not used but left there
	public int weightType;
	public MeshRenderer[] unlockMemory;
	public MeshRenderer viewMemory;
	public bool isLibraryUnlock = false;
	public bool isPuzzleUnlock = false;
	public bool showOnlyWhenUnlocked = false;
	public bool canBeLibraryUnlock = false;
	
	public void SelectWeapon(){
		GameObject go = GameObject.FindGameObjectWithTag("SwordSelection");
		if (go){
			SwordSelectScript sss = go.GetComponent<SwordSelectScript>();
			if (sss){
				sss.Select(weaponIndex);
			}
			else
			{
				go.GetComponent<SwordUnlockListScript>().Select(weaponIndex);
			}
		}
	}
}
