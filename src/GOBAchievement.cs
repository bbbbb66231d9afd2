using UnityEngine;

//Achievement abstract
public abstract class GOBAchievement : StatModifier {

	//Achievement ID reported to the social platform
	public string achievementID;
	
	//store an update on int prefs to store achievements, used for scores and such that build up throughout the game
	public string intID;
	//the number that you need to get to in the achievement PlayerPrefs to get the achievement
	public double scoreToGetTo;
	
}
