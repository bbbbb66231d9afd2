/*
 * Holds the horizontal alignment choices: left, middle and right.
 */
using UnityEngine;

[System.Serializable]
public class AlignPlacementValue {

	public enum AlignmentHorizontal {
		LEFT = 0,
		MIDDLE = 1,
		RIGHT = 2
	}

}
