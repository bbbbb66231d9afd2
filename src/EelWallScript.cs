/*
 * Declares a WallScript subtype that adds no members or behavior of its own.
 */
using UnityEngine;

public class EelWallScript : WallScript {
}
