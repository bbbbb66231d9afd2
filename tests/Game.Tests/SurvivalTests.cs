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
            Assert.Contains("prefs: toLoad = survival_mode2\n", hana.Replace("\r", ""));
            Assert.Contains("load: loadingscene", hana);
            string king = HostRun.Scene("J20/king.json", 150);
            Assert.Contains("prefs: bWhisperingLady deleted", king);
            Assert.DoesNotContain("text:", king);
            Assert.DoesNotContain("survival_mode_cave_of_memory", king);
            Assert.Contains("prefs: jumpToLoreseeker = 1", king);
            Assert.Contains("prefs: toLoad = startscreen 1", HostRun.Scene("J20/back.json", 10));
        }

        [Fact]
        public void WavesEndAndStartAndKillsScoreWithTheMultiplier()
        {
            string run = HostRun.Scene("J21/waves.json", 380);
            Assert.DoesNotContain("error:", run);
            string[] inOrder = { "/HUD/Wave = \"Wave 1\"", "/HUD/Mult = \"x2\"", "\"Acolyte 50\"", "/HUD/Mult = \"x3\"",
                "\"Wave 2\"", "\"Bonus 100\"", "/HUD/Wave = \"Wave 2\"", "/HUD/Mult = \"\"", "\"Grinder 250\"",
                "\"Bonus 200\"", "cloud: eternalHighScore = 1200", "log: SUCCESS survival1000: 1200" };
            int at = 0;
            foreach (string line in inOrder)
            {
                at = run.IndexOf(line, at);
                Assert.True(at >= 0, line);
            }
            string fixedWaves = HostRun.Scene("J21/fixed.json", 300);
            Assert.Contains("/HUD/Wave = \"Wave 2\"", fixedWaves);
            Assert.Contains("\"Marauder 100\"", fixedWaves);
        }
    }
}
