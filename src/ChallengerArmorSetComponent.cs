/*
 * Serializable array of armor pieces, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class ChallengerArmorSetComponent {

	public ChallengerArmorPiece[] armorPieces;

}
