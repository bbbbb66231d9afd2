/// <summary>
/// Turns a kill into a named score boost. Codes of 200 or more are Charnel variants of the code
/// minus 200 and score five times. Codes from 100 to 199 are Blazing variants and score twice. The
/// remaining base code, 1 to 11, maps to a display name and point value, so code 104 becomes
/// Blazing Crusher worth 400 × 2 = 800. Unknown codes give an empty name and 0 points, but a boost
/// is still spawned.
/// </summary>
public class KillStat : StatModifier
{		
	string GetName(int enemyType)
	{
		switch (enemyType)
		{
			case 1:
				return "Acolyte";
			case 2:
				return "Marauder";
			case 3:
				return "Reaver";
			case 4:
				return "Crusher";
			case 5:
				return "Slayer";
			case 6:
				return "Impaler";
			case 7:
				return "Voidchosen";
			case 8:
				return "Harvester";
			case 9:
				return "Sorcerer";
			case 10:
				return "Voidchosen Champion";
			case 11:
				return "Challenger";
			default:
				return string.Empty;
		}
	}
	
	int GetScore(int enemyType)
	{
		switch (enemyType)
		{
			case 1: // acolyte
				return 50;
			case 2: // marauder
				return 100;
			case 3: // reaver
				return 200;
			case 4: // crusher
				return 400;
			case 5: // slayer
				return 1000;
			case 6: // impaler
				return 1000;
			case 7: // voidchosen
				return 8000;
			case 8: // harvester
				return 150;
			case 9: // sorcerer
				return 200;
			case 10: // vc boss
				return 10000;
			case 11: // challenger
				return 15000;
			default:
				return 0;
		}
	}
	
	public override void RegisterKill(float time, int enemyType, int swipeID, XPBooster booster)
	{
		bool blazing = false;
		bool charnel = false;
		if (enemyType >= 200)
		{
			enemyType -= 200;
			charnel = true;
		}
		else if (enemyType >= 100)
		{
			enemyType -= 100;
			blazing = true;
		}
		
		string name = GetName(enemyType);
		int score = GetScore(enemyType);
		if (blazing)
		{
			name = "Blazing " + name;
			score *= 2;
		}
		else if (charnel)
		{
			name = "Charnel " + name;
			score *= 5;
		}
		
		booster.SpawnBoost(name, score);
	}
}
