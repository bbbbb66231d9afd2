/*
 * Collects one level's stats and forwards each game event to every stat modifier and then every
 * achievement. Start makes this component the static instance that GetPlayerStats returns. It also
 * swaps the configured modifiers and achievements for Instantiate copies, so the Register calls
 * change only those copies. Kills and score live in levelStats as boxed longs, and the score can
 * be held below a challenger's through the capped list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
	public List<GOBAchievement> achievements;
	public List<StatModifier> statModifiers;
	public XPBooster xpbooster;
	public float xp;
	public float startX;
	public Hashtable levelStats = new Hashtable();

	private static PlayerStats stats;

	private bool missionscoring = false;

	private int lastWave = 1;
	private int numStrikeHits = 0;

	/// <summary>
	/// Challengers capping this player's score; only the first entry sets the limit.
	/// </summary>
	private List<ChallengerInfo> cappedScore = new List<ChallengerInfo>();

	private void Start()
	{
		// GetPlayerStats returns null until this runs.
		stats = this;
		
		//Clone statModifiers and achievements
		for (int i = 0; i < statModifiers.Count; i++)
			statModifiers[i] = (StatModifier)Instantiate(statModifiers[i]);
		for (int i = 0; i < achievements.Count; i++)
			achievements[i] = (GOBAchievement) Instantiate(achievements[i]);

		startX = transform.position.x;
	}
	
	public void MissionScoring()
	{
		//removes anything but challenge ranking component

		for (int i = 1; i < statModifiers.Count; i--, i++)
		{
			// The loop step leaves i at 1, so each pass removes the second entry until only the
			// first modifier is left; lists of zero or one entry are untouched.
			Destroy(statModifiers[i]);
			statModifiers.RemoveAt(i);
		}
	}

	public float GetDistance()
	{
		// Displacement along x since Start; negative if the player moved back.
		return transform.position.x - startX;
	}

	public static PlayerStats GetPlayerStats()
	{
		return stats;
	}

	public void RegisterWaveComplete(int wave)
	{
		lastWave = wave;

		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterWaveComplete(time, wave, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterWaveComplete(time, wave, xpbooster);
	}

	public int GetLastWaveCompleted()
	{
		return lastWave;
	}
	
	public void RegisterHurt(int enemyType, int swipeID)
	{
		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterHurt(time, enemyType, swipeID, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterHurt(time, enemyType, swipeID, xpbooster);
	}

	public void RegisterHit(int enemyType, int swipeID, int swipeType)
	{
		// Only non-negative swipe types count as strike hits, but every hit is forwarded.
		if (swipeType >= 0)
			numStrikeHits++;

		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterHit(time, enemyType, swipeID, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterHit(time, enemyType, swipeID, xpbooster);
	}

	public void RegisterKill(int enemyType, int swipeID)
	{
		float time = Time.time;

		if (!levelStats.ContainsKey("kills"))
			levelStats.Add("kills", 0L);
		levelStats["kills"] = (long)levelStats["kills"] + 1;
		
		foreach (StatModifier sm in statModifiers)
			sm.RegisterKill(time, enemyType, swipeID, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterKill(time, enemyType, swipeID, xpbooster);
	}

	public void RegisterBreakSword(int enemyType, int swipeID)
	{
		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterBreakSword(time, enemyType, swipeID, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterBreakSword(time, enemyType, swipeID, xpbooster);
	}

	public void RegisterSwordGrind(int enemyType, float grindTime, int swipeID)
	{
		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterSwordGrind(time, enemyType, grindTime, swipeID, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterSwordGrind(time, enemyType, grindTime, swipeID, xpbooster);
	}

	public void RegisterPowerUse()
	{
		float time = Time.time;
		foreach (StatModifier sm in statModifiers)
			sm.RegisterPowerUse(time, xpbooster);
		foreach (GOBAchievement ach in achievements)
			ach.RegisterPowerUse(time, xpbooster);
	}

	public int GetNumStrikeHits()
	{
		return numStrikeHits;
	}

	public long GetNumKills()
	{
		if (!levelStats.ContainsKey("kills"))
			levelStats.Add("kills", 0L);
		return (long) levelStats["kills"];
	}

	public long GetScoreCap()
	{
		// One below the first challenger's score, so the player stays strictly behind; with no
		// cap, long.MaxValue.
		if (cappedScore.Count == 0)
			return long.MaxValue;
		else
			return cappedScore[0].score - 1;
	}

	public void CapScore(ChallengerInfo ch)
	{
		cappedScore.Add(ch);
	}

	public bool RemovedCap(ChallengerInfo ch)
	{
		// Returns the given challenger's completed flag if a cap with its ID is held, otherwise
		// true.
		for (int i = 0; i < cappedScore.Count; i++)
		{
			if (cappedScore[i].challengeID == ch.challengeID)
				return ch.completed;
		}
		return true;
	}

	public void RemoveScoreCap(int challengeID)
	{
		for (int i = 0; i < cappedScore.Count; i++)
		{
			// Stepping i back after removal avoids skipping the next entry, so every cap with this
			// ID is dropped.
			if (cappedScore[i].challengeID == challengeID)
				cappedScore.RemoveAt(i--);
		}
	}

	public void SetScore(long scr)
	{
		// E.g. with a first cap of 5000, setting 6000 stores 4999, while 3000 is stored unchanged.
		if (cappedScore.Count > 0 && scr > cappedScore[0].score - 1)
		{
			levelStats["score"] = cappedScore[0].score - 1;
		}
		else
			levelStats["score"] = scr;
	}

	public long GetScore()
	{
		// Returns 0 without adding the key, unlike GetNumKills.
		if (!levelStats.ContainsKey("score"))
			return 0;
		return (long) levelStats["score"];
	}
}
