/*
 * Checks the survival flow: picking a hero and map, the wave loop with its kills, multiplier and
 * bonuses, and the cap that keeps the score below a challenger's. Assertions read the transcript
 * HostRun.Scene returns. The wave test walks an ordered list of fragments with IndexOf, so order
 * is tested and not just presence.
 */
using Xunit;

namespace Game.Tests
{
    public class SurvivalTests
    {
        [Fact]
        public void HeroChoiceSetsTheHeroAndTheMenuLoadsTheChosenMap()
        {
            string hana = HostRun.Scene("J20/hana.json", 150);
            Assert.Contains("prefs: bWhisperingLady = 0", hana);
            Assert.Contains("text: /Menu/HighScore/Score = \"12,345\"", hana);
            // The trailing "\n" makes the value exactly survival_mode2, not a longer name that
            // starts with it.
            Assert.Contains("prefs: toLoad = survival_mode2\n", hana.Replace("\r", ""));
            Assert.Contains("load: loadingscene", hana);
            string king = HostRun.Scene("J20/king.json", 150);
            Assert.Contains("prefs: bWhisperingLady deleted", king);
            // The king choice sets no text at all and does not pick the cave map.
            Assert.DoesNotContain("text:", king);
            Assert.DoesNotContain("survival_mode_cave_of_memory", king);
            Assert.Contains("prefs: jumpToLoreseeker = 1", king);
            // Back from the map menu returns to the heroes; back again leaves for the start screen.
            Assert.DoesNotContain("load:", HostRun.Scene("J20/back.json", 85));
            Assert.Contains("prefs: toLoad = startscreen 1", HostRun.Scene("J20/back.json", 100));
        }

        [Fact]
        public void WavesEndAndStartAndKillsScoreWithTheMultiplier()
        {
            string run = HostRun.Scene("J21/waves.json", 380);
            Assert.DoesNotContain("error:", run);
            string[] inOrder = { "/HUD/Wave = \"Wave 1\"", "/HUD/Mult = \"x2\"", "\"Acolyte 50\"", "/HUD/Mult = \"x3\"",
                "\"Wave 2\"", "\"Bonus 100\"", "/HUD/Wave = \"Wave 2\"", "/HUD/Mult = \"\"", "\"Grinder 250\"",
                "\"Bonus 200\"", "cloud: eternalHighScore = 1200", "social: progress survival1000 = 100" };
            // The position starts at 0, and each search starts where the previous fragment was
            // found. Every fragment must therefore occur at or after the one before it. A missing
            // fragment gives -1, and the assertion message names it.
            int at = 0;
            foreach (string line in inOrder)
            {
                at = run.IndexOf(line, at);
                Assert.True(at >= 0, line);
            }
            // The fixed waves: each wave's own enemies are made ready (an inactive copy) and spawned.
            string fixedWaves = HostRun.Scene("J21/fixed.json", 300, dump: true);
            Assert.Contains("/HUD/Wave = \"Wave 2\"", fixedWaves);
            Assert.Contains("\"Marauder 100\"", fixedWaves);
            // The prepared copy of the wave's enemy stays inactive in the dump.
            Assert.Contains("object: /MarauderPrefab active=False", fixedWaves);
        }

        [Fact]
        public void ScoreStaysUnderTheChallengersScore()
        {
            string run = HostRun.Scene("J21/challenge.json", 300);
            Assert.Contains("\"Challenger 15000\"", run);
            Assert.Contains("/HUD/Score = \"399\"", run);
            // This prefix catches any score text starting with 4, for example "400" or "4,000".
            // The shown score can never reach that range.
            Assert.DoesNotContain("/HUD/Score = \"4", run);
            // The saved high score is the capped 399, not a higher total.
            Assert.Contains("cloud: eternalHighScore = 399", run);
        }
    }
}
