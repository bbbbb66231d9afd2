/// <summary>
/// Rig animations as UpperBodyPhysics animation indices: the downward swing and the horizontal
/// swing thrown to the right (the spin).
/// </summary>
public enum RigAnimations {
	Swing = UpperBodyPhysics.SWIPEDOWN,
	ThrownswingRight = UpperBodyPhysics.SWIPEHORIZONTAL
}
