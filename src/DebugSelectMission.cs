/*
 * Holds a MissionScript reference and adds no behaviour.
 */
using UnityEngine;

public class DebugSelectMission : MonoBehaviour {
	public MissionScript mission;
}
