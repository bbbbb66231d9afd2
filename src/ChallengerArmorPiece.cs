/*
 * Pairs an armor object with two body flags, both true by default.
 */
using UnityEngine;

[System.Serializable]
public class ChallengerArmorPiece {

	public GameObject armorPiece;

	public bool body0 = true;
	public bool body1 = true;

}
