/// <summary>
/// Animation names of the upper body as UpperBodyPhysics indices; the dash is the slide back.
/// </summary>
public class UpperBodyAnimationManager {
	public enum Animations {
		DASH = UpperBodyPhysics.SLIDEBACK
	}
}
