/*
 * Gives a sword follower a randomly chosen available weapon. Start copies one of the
 * WeaponHandler's weapons, clears its power and renames the parent after it. The first LateUpdate
 * hands the copy to SwordFollowerScript and then destroys it. Without a WeaponHandler, nothing is
 * set.
 */
using UnityEngine;

public class NamelessKingShadeSetSword : MonoBehaviour {
	
	private SwordDescription toSet;
	private bool first = true;
	
	// Use this for initialization
	void Start () {
		GameObject weaponHandler = GameObject.FindGameObjectWithTag("WeaponHandler");
		if (weaponHandler) {
			var weapons = weaponHandler.GetComponent<WeaponHandler>().GetAvailableWeapons();
			int index = Random.Range (0, weapons.Count);
			toSet = Instantiate (weapons[index].weapon) as SwordDescription;
			toSet.power = null;
			transform.parent.name = toSet.name;
		}
	}
	
	private void LateUpdate () {
		if (first && toSet) {
			first = false;
			GetComponent<SwordFollowerScript>().SetSword (toSet);
			Destroy (toSet.gameObject);
		}
	}
}
