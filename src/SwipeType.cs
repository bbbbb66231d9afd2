/// <summary>
/// Swipe directions for SwordTriggerScript.SwipeWeapon: the first strike swings up, the second down.
/// </summary>
public static class SwipeType {
	public const int STRIKE1 = SwordTriggerScript.SWIPE_UP;
	public const int STRIKE2 = SwordTriggerScript.SWIPE_DOWN;
}
