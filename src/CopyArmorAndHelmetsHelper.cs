/*
 * Holds a source and a target ChallengerScript reference, with no logic of its own.
 */
using UnityEngine;

public class CopyArmorAndHelmetsHelper : MonoBehaviour {

	public ChallengerScript fromChallenger;
	public ChallengerScript toChallenger;
}
