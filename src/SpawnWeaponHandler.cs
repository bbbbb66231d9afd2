/*
 * Instantiates the "WeaponHandler" resource once, when this object wakes.
 */
using UnityEngine;

public class SpawnWeaponHandler : MonoBehaviour
{
	void Awake () {
		Instantiate(Resources.Load("WeaponHandler"));
	}
}
