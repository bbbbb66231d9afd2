/*
 * Reports a tracked player stat as a leaderboard score through Unity's Social API once the game is
 * over, and keeps a score-sorted list of challenger entries that registered listeners hear about.
 * Each challenger's appearance, level and three initials are packed into one 64-bit context value
 * by Pack and read back by Unpack, which uses GetRange to cut out bit fields. PopulateChallenge
 * reads one pending challenge from PlayerPrefs, deletes those keys, unpacks it and merges it into
 * the list by player ID. Awake must run before AddChallengeListener or PopulateChallenge, since it
 * creates both lists.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;

public class LeaderboardTracker : MonoBehaviour
{

    /// <summary>
    /// Version stored in bits 60–63 of a packed context; Unpack and UnpackChar decode fields only
    /// when the stored version equals this value.
    /// </summary>
    const int CURRENT_PACKING_VERSION = 1;

    List<ChallengerInfo> challenges;
    List<ChallengeListener> challengeListeners;

    public int leaderboardID;
    public string toTrack;
    GameObject player;
    bool retrievedAllChallenges;
    int challengeID;
    int lastRetrieved;
    /// <summary>
    /// Last score seen by Update; starting at -1 means the first readable score, even 0, counts as
    /// a change.
    /// </summary>
    private long lastVal = -1;

    private bool didRetrieve = true;

    // Use this for initialization
    void Awake()
    {
        challengeListeners = new List<ChallengeListener>();
        challenges = new List<ChallengerInfo>();
        // Publishes the inspector-set leaderboard index to the shared GameCenterPlugin field.
        GameCenterPlugin.currentLeaderboard = leaderboardID;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void FoundFriends(bool success)
    {
        if (success)
        {
            foreach (IUserProfile friend in Social.localUser.friends)
            {
            }
        }
    }

    public void AddChallengeListener (ChallengeListener chl)
    {
        challengeListeners.Add(chl);
    }

    public void SetUpChallenges()
    {
    }

    void ConfirmAuthenticated(bool authenticated)
    {
        Debug.Log("GameCenter Authentication: " + (authenticated ? "SUCCESS" : "FAILED"));
        if (authenticated)
        {
        }
    }

    /// <summary>
    /// Re-finds the player by tag if the cached reference is gone, then reads the tracked stat from
    /// PlayerStats.levelStats, truncated to long; an absent key gives 0.
    /// </summary>
    private long GetScore()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if (player.GetComponent<PlayerStats>().levelStats.ContainsKey(toTrack))
        {
            return (long)player.GetComponent<PlayerStats>().levelStats[toTrack];
        }
        else return 0;
    }

    void GetNextChallenge()
    {
    }

    void Update()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        // While the game is still running, Update stops here every frame, so scores are only
        // looked at after game over.
        if (!TimeSlowManager.GetTimeSlowManager().IsGameOver()) return;

        if (player.GetComponent<PlayerStats>().levelStats.ContainsKey(toTrack))
        {
            long score = GetScore();
            // Only a changed score is reported. lastVal is updated even when the user is not
            // authenticated, so that score is not sent again later.
            if (lastVal != score)
            {
                lastVal = score;
                if (Social.localUser.authenticated)
                {
                    // ReportScore forwards only the score and leaderboard index; this context
                    // value is not used.
                    ulong context = 0;
                    ReportScore(ref score, ref context, ref leaderboardID);
                }
            }
        }
    }

    void ConfirmProgressReported(bool reported)
    {
        if (reported)
        {
        }
    }

    /// <summary>
    /// Maps a character to a 5-bit code: letters in either case to 0–25, six punctuation marks to
    /// 26–31, anything else clamped into 0–25. For example '1' gives '1' - 'A' = -16, which clamps
    /// to 0 and later unpacks as 'A'.
    /// </summary>
    static ulong PackChar(char c)
    {
        switch (c)
        {
            case '-':
                return 26;
            case '!':
                return 27;
            case '.':
                return 28;
            case '&':
                return 29;
            case '(':
                return 30;
            case ')':
                return 31;
            default:
                return (ulong)Mathf.Clamp(char.ToUpper(c) - 'A', 0, 25);
        }
    }

    /// <summary>
    /// Reverses PackChar for the current version. Any other version always yields '-'.
    /// </summary>
    static char UnpackChar(int version, int data)
    {
        if (version == CURRENT_PACKING_VERSION)
        {
            switch (data)
            {
                case 26:
                    return '-';
                case 27:
                    return '!';
                case 28:
                    return '.';
                case 29:
                    return '&';
                case 30:
                    return '(';
                case 31:
                    return ')';
                default:
                    return (char)(Mathf.Clamp(data, 0, 25) + 'A');
            }
        }
        return '-';
    }

    /// <summary>
    /// Bit layout: version 60–63, weapon 53–59, color1*5+color2 at 48–52, armor 43–47, helmet
    /// 39–42, bodyType 36–38, level-1 at 29–35, six flags at bits 28 down to 23, initials at 18–22,
    /// 13–17 and 8–12. Bits 0–7 stay zero. Values are ORed in without masking, so each must fit its
    /// slot (weapon 0–127, combined colour 0–31, level 1–128).
    /// </summary>
    public static ulong Pack(int weapon, int color1, int color2, int armor, int helmet, int bodyType, int level, bool helmetSpikes, bool helmetHorns, bool helmetTusks, bool helmetFeathers, bool hair, bool glowingEyes, char initial1, char initial2, char initial3)
    {

        int version = CURRENT_PACKING_VERSION;
        ulong context = ((ulong)version << 60) | (ulong)weapon << 53 | (ulong)(color1 * 5 + color2) << 48 | (ulong)armor << 43 | (ulong)helmet << 39 | (ulong)bodyType << 36 | (ulong)(level - 1) << 29 | (ulong)(helmetSpikes ? 1 : 0) << 28 | (ulong)(helmetHorns ? 1 : 0) << 27 | (ulong)(helmetTusks ? 1 : 0) << 26 | (ulong)(helmetFeathers ? 1 : 0) << 25 | (ulong)(hair ? 1 : 0) << 24 | (ulong)(glowingEyes ? 1 : 0) << 23 | PackChar(initial1) << 18 | PackChar(initial2) << 13 | PackChar(initial3) << 8;
        return context;
    }

    public static ulong Pack(ChallengerInfo ch)
    {
        return Pack(ch.weaponIndex, ch.color1, ch.color2, ch.armorType, ch.helmetType, ch.bodyType, ch.level, ch.helmetSpikes, ch.helmetHorns, ch.helmetTusks, ch.helmetFeathers, ch.hair, ch.glowingEyes, ch.initial1, ch.initial2, ch.initial3);
    }


    /// <summary>
    /// Always sets version. ch is changed only when that version matches, and then every field is
    /// overwritten using the Pack layout.
    /// </summary>
    public static void Unpack(ulong context, ref int version, ref ChallengerInfo ch)
    {
        version = (int)GetRange(context, 60, 63);
        if (version == CURRENT_PACKING_VERSION)
        {
            ch.weaponIndex = (int)GetRange(context, 53, 59);
            ch.armorType = (int)GetRange(context, 43, 47);
            ch.helmetType = (int)GetRange(context, 39, 42);
            ch.bodyType = (int)GetRange(context, 36, 38);
            ch.level = (int)GetRange(context, 29, 35) + 1;
            ch.helmetSpikes = GetRange(context, 28, 28) > 0;
            ch.helmetHorns = GetRange(context, 27, 27) > 0;
            ch.helmetTusks = GetRange(context, 26, 26) > 0;
            ch.helmetFeathers = GetRange(context, 25, 25) > 0;
            ch.hair = GetRange(context, 24, 24) > 0;
            ch.glowingEyes = GetRange(context, 23, 23) > 0;
            ch.initial1 = UnpackChar(version, (int)GetRange(context, 18, 22));
            ch.initial2 = UnpackChar(version, (int)GetRange(context, 13, 17));
            ch.initial3 = UnpackChar(version, (int)GetRange(context, 8, 12));
            // Splits the combined colour. For example color1 3 and color2 2 are stored as 17; 17 /
            // 5 = 3 and 17 % 5 = 2.
            int colors = (int)GetRange(context, 48, 52);
            ch.color1 = colors / 5;
            ch.color2 = colors % 5;
        }
    }

    /// <summary>
    /// Returns bits lowbit through highbit inclusive. The left shift drops the bits above highbit,
    /// and the unsigned right shift drops the bits below lowbit. For 48..52, off = 11: shifting
    /// left 11 moves bit 52 to bit 63, and shifting right 59 leaves those 5 bits.
    /// </summary>
    static long GetRange(ulong context, int lowbit, int highbit)
    {
        int off = 63 - highbit;
        return (long)((context << off) >> (off + lowbit));
    }

    public List<ChallengerInfo> GetChallenges()
    {
        return this.challenges;
    }

    /// <summary>
    /// Consumes the three gcChallenge PlayerPrefs keys. The context and score must hold parseable
    /// numbers, or Parse throws before the later keys are deleted.
    /// </summary>
    void PopulateChallenge()
    {
        int version = 0;
        ulong context = ulong.Parse(PlayerPrefs.GetString("gcChallengeContext"));
        PlayerPrefs.DeleteKey("gcChallengeContext");
        long score = long.Parse(PlayerPrefs.GetString("gcChallengeScore"));
        PlayerPrefs.DeleteKey("gcChallengeScore");
        string playerID = PlayerPrefs.GetString("gcChallengePlayerID");
        PlayerPrefs.DeleteKey("gcChallengePlayerID");
        ChallengerInfo nextChallenge = new ChallengerInfo();
        Unpack(context, ref version, ref nextChallenge);
        nextChallenge.score = score;
        nextChallenge.playerID = playerID;
        // Every populated challenge takes a new ID, including one that is then dropped as a
        // duplicate.
        nextChallenge.challengeID = this.challengeID++;
        nextChallenge.completed = false;
        // A challenge is marked completed up front only once retrievedAllChallenges is set and the
        // player's current score already meets it.
        if (retrievedAllChallenges && PlayerStats.GetPlayerStats().GetScore() >= nextChallenge.score)
        {
            nextChallenge.completed = true;
        }

        int noFriends = 0;

        bool addChallenge = true;
        // Keeps one entry per player ID. A lower-scoring newcomer is dropped. An equal or higher
        // one replaces the old entry through RemoveChallenge, which also clears that entry's score
        // cap and notifies listeners.
        for (int i = 0; i < challenges.Count; i++)
        {
            if (nextChallenge.playerID.Equals(challenges[i].playerID))
            {
                if (nextChallenge.score < challenges[i].score)
                {
                    addChallenge = false;
                    break;
                }
                else
                {
                    RemoveChallenge(nextChallenge.playerID);
                    break;
                }
            }
        }

        if (addChallenge)
        {
            challenges.Add(nextChallenge);
            // Sorts ascending by score, so NextChallenge returns the lowest-scoring uncompleted
            // challenge.
            challenges.Sort((ChallengerInfo lhs, ChallengerInfo rhs) => { return (int)(lhs.score - rhs.score); });
            foreach (ChallengeListener cl in challengeListeners)
            {
                cl.AddedChallenge(nextChallenge);
            }
        }
    }

    /// <summary>
    /// Returns null when the list is empty or every entry is completed.
    /// </summary>
    public ChallengerInfo NextChallenge()
    {
        for (int i = 0; i < challenges.Count; i++)
        {
            if (!challenges[i].completed)
            {
                return challenges[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches by challengeID. An entry not in the list changes nothing, and listeners are not
    /// told.
    /// </summary>
    public void CompleteChallenge(ChallengerInfo ch)
    {
        for (int i = 0; i < challenges.Count; i++)
        {
            if (challenges[i].challengeID == ch.challengeID)
            {
                challenges[i].completed = true;
            }
        }
    }

    /// <summary>
    /// Removes every entry with this ID. Each one has its score cap released and listeners notified
    /// before RemoveAt, and the i-- stops the loop from skipping the element that shifts into index
    /// i.
    /// </summary>
    public void RemoveChallenge(string playerID)
    {
        for (int i = 0; i < challenges.Count; i++)
        {
            if (challenges[i].playerID == playerID)
            {
                PlayerStats.GetPlayerStats().RemoveScoreCap(challenges[i].challengeID);
                foreach (ChallengeListener cl in challengeListeners)
                {
                    cl.RemovedChallenge(challenges[i]);
                }
                challenges.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// The leaderboard name comes from GameCenterPlugin.leaderboards at the given index, and
    /// ConfirmProgressReported receives the result.
    /// </summary>
    public void ReportScore(ref long score, ref ulong context, ref int leaderbrdID)
    {
        Social.ReportScore(score, GameCenterPlugin.leaderboards[leaderbrdID], ConfirmProgressReported);
    }

    /// <summary>
    /// Only deletes the gcTotalSentChallenges key; the in-memory challenge list is left as it is.
    /// </summary>
    public void ResetChallengeList(int leaderboardID, string objectToCallback)
    {
        Debug.Log("Reseting challenge list");
        PlayerPrefs.DeleteKey("gcTotalSentChallenges");
    }
}
