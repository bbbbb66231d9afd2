/*
 * Holds the phrases of one block, which VerticalCinematicTextScript fades in order.
 */
using UnityEngine;

public class VerticalCinematicTextSubComponent : MonoBehaviour {
	public SpriteText[] blockText;
}
