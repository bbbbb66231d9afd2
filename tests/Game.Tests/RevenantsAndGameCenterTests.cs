using Xunit;

namespace Game.Tests
{
    public class RevenantsAndGameCenterTests
    {
        [Fact]
        public void GameOverReportsEachAchievementAndTheTrackedScoreOnce()
        {
            string run = HostRun.Scene("J29/eternal.json", 60, dump: true);
            Assert.Contains("f4 log: Showing UI for type: 0 -- with ID 0", run);
            Assert.Contains("object: /GameCenter/Panel active=False", run);
            foreach (string line in new[] { "mission3 = 100", "reachedGoal = 100", "defender = 50", "invoker = 25", "untouchable = 100",
                "wanderer = 25", "breaker = 50", "eelSlayer = 60", "survivor = 100" })
                Assert.Contains("f50 social: progress " + line, run);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "social: score EternalHighScores = 5000"));
        }

        [Fact]
        public void OutroOffersTheStoryForPostingAndGoesOn()
        {
            string run = HostRun.Scene("J30/eternal.json", 240);
            string story = "At the edge of the void, Grimbold was cut down by The Nameless King and the storm";
            Assert.Contains("f9 text: /Outro/Story = \"" + story + ".\"", run);
            Assert.Contains("f169 log: Setting twitter to: " + story + " #godofblades", run);
            Assert.Contains("text: /Outro/Score = \"4,200\"", run);
        }
    }
}
