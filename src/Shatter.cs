/// <summary>
/// Awards 100 for each sword break, and 150 Overpower for a kill less than 0.2 seconds after the
/// latest break.
/// </summary>
public class Shatter : StatModifier
{
	float breakTime = 0;
	public override void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster)
	{
		if (time - breakTime < 0.2f)
			booster.SpawnBoost("Overpower", 150);
	}
	
	public override void RegisterBreakSword(float time, int enemyType, int swipeID, XPBooster booster)
	{
		breakTime = time;
		
		booster.SpawnBoost("Shatter", 100);
	}
}
