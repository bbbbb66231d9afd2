/*
 * Static entry points for Game Center views, leaderboard loading, player scores and challenges. As
 * written, each method logs its request or returns a fixed value: context 0 and score 100.
 */
using UnityEngine;


public class GameCenterPlugin
{
	public static string[] leaderboards = new string[] { "EternalHighScores", "WarWraithHighScores" }; 
	/// <summary>
	/// View codes for the view argument of ShowGameCenter.
	/// </summary>
	public const int LEADERBOARD = 0;
	public const int ACHIEVEMENTS = 1;
	public const int CHALLENGES = 2;
	public const int SEND_CHALLENGES = 3;
	
	public static int currentLeaderboard;	
	
	/// <summary>
	/// The one-argument form passes currentLeaderboard as the leaderboard ID.
	/// </summary>
	public static void ShowGameCenter(int view)
	{
		ShowGameCenter(view, currentLeaderboard);
	}	
	
	public static void ShowGameCenter(int view, int leaderboardID)
	{
		Debug.Log("Showing UI for type: " + view + " -- with ID " + leaderboardID);
	}
	
	public static void LoadLeaderboardScores()
	{
		Debug.Log("Requesting leaderboard for all friends...");
	}
	
	
	public static ulong GetPlayerHighScoreContext(string player)
	{
		return (ulong) 0;
	}
	
	public static long GetPlayerHighScoreScore(string player)
	{
		return 100;	
	}

	public static void ShowPlayerData(string player)
	{
		Debug.Log("Requesting data for playerID " + player);
	}

	public static void SendChallenges( ref string[] toPlayers, int size )
	{
		Debug.Log("Sending challenges to " + toPlayers.Length + " players");
	}	
}
