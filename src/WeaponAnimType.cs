/// <summary>
/// The player's strikes as UpperBodyPhysics animations: the same stick mapping that
/// PlayerControlledEnemy uses.
/// </summary>
public static class WeaponAnimType {
	public const int UP = UpperBodyPhysics.SWIPEUP;
	public const int DOWN = UpperBodyPhysics.SWIPEDOWN;
	public const int BLOCK = UpperBodyPhysics.SLIDEBACK;
	public const int SPIN = UpperBodyPhysics.SWIPEHORIZONTAL;
}
