using UnityEngine;

//Container class to pass around information about a Challenger
[System.Serializable]
public class ChallengerInfo {
	
	//Data that is uploaded to the ChallengerServerScript
	
	//The initials of this challenger
	public char initial1;
	public char initial2;
	public char initial3;

	
	public int color1;
	public int color2;
	
	public int armorType;
	
	/// <summary>
	/// Chooses the entry in ChallengerPreviewCard.helmets to show.
	/// </summary>
	public int helmetType;
	//if we have a mix of helmet types, then will do a bit mask. spits, horns, tusks, feathers
	public bool helmetSpikes;
	public bool helmetHorns;
	public bool helmetTusks;
	public bool helmetFeathers;

	
	public int bodyType;
	
	public bool hair;
	public bool glowingEyes;
	public int weaponIndex;
	
	public int level;
	public long score;
	
	//Will be set if they challenge you back.
	public int local_id = 0;
	
	//Used in SaveData for how this challenger will fare against yours if you challenge him back
	public int local_SaveDataIndex = -1;
	//The XP you want this challenger to need to level up
	public int local_xpToNextLevel;
	//If the challenger is completed.
	public bool completed;
	
	//Extra info filled in by ChallengerGetterScript
	public string playerID;
	public int challengeID;
	
}
