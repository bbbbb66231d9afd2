/// <summary>
/// Character animations as UpperBodyPhysics indices: the ascending slash is the upward swipe, the
/// roll is the hit reaction.
/// </summary>
public enum animationType {
	ASCENDING_SLASH = UpperBodyPhysics.SWIPEUP,
	CHARACTER_ROLL = UpperBodyPhysics.RAGDOLL
}
