/*
 * Plays recorded scenes through HostRun.Scene for a set number of frames and checks the transcript
 * string it returns. The tests cover revenant save slots, the challenge list and its send panel,
 * game-over reporting, the outro story, and a revenant fighter built from packed info. Each
 * transcript line has a frame tag such as f9 and a kind such as text, prefs, log, destroy or
 * social. An assertion on "f9 prefs:" therefore pins both the change and the frame it happened on.
 * Passing dump: true adds the object lines that report active state, and several assertions here
 * rely on them.
 */
using Xunit;

namespace Game.Tests
{
    public class RevenantsAndGameCenterTests
    {
        [Fact]
        public void RevenantSlotsAreShownEditedNamedAndDeleted()
        {
            // 32 frames reaches the delete at f23 and the player build at f28. A shorter run would
            // leave out those lines and fail the later assertions.
            string run = HostRun.Scene("J27/revenants.json", 32, dump: true);
            Assert.Contains("f1 text: /Select/Card0/Name = \"ABC\"", run);
            Assert.Contains("f1 text: /Select/Card0/Title = \"The Grim Warden\"", run);
            Assert.Contains("f1 text: /Select/Card1/Name = \"---\"", run);
            // A new slot asks for initials; each change is saved; a part locked below its level stays off.
            Assert.Contains("f7 text: /Customize/ShortName = \"KAT\"", run);
            // The packed slot value is compared as one whole number, written at f9 after the
            // initials appear at f7.
            Assert.Contains("f9 prefs: revenantSaveData1 = 1157707128986145536", run);
            // Matching only the bare "f11 prefs:" prefix rejects any key written on that frame,
            // not just this slot's key.
            Assert.DoesNotContain("f11 prefs:", run);
            // A different value under the same key at f13 shows that a later change rewrote the
            // same slot.
            Assert.Contains("f13 prefs: revenantSaveData1 = 1154892379219038976", run);
            Assert.Contains("object: /Customize/Helmets/H1 active=True", run);
            Assert.Contains("f15 text: /Select/Card1/Name = \"KAT\"", run);
            // Opening a slot keeps its saved helmet, not the one the last slot scrolled to.
            Assert.Contains("f16 prefs: revenantSaveData0 = 1156581300614734336", run);
            // No keeps the slot, Yes deletes its keys.
            Assert.Contains("f17 text: /Confirm/Text = \"Delete this revenant?\"", run);
            // Assert.Single counts every match in the whole run, so the No answer must delete
            // nothing and the Yes answer must delete exactly once. The next line pins that single
            // delete to f23.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "revenantSaveData0 deleted"));
            Assert.Contains("f23 prefs: revenantSaveData0 deleted", run);
            Assert.Contains("f23 text: /Select/Card0/Name = \"---\"", run);
            // The chosen revenant is built on the player: its helmet and hair stay, the rest goes.
            Assert.Contains("f28 destroy: /Player/Helmet1", run);
            Assert.Contains("f28 destroy: /Player/Eyes", run);
            // Hair is checked through the dump's active flag, not through a missing destroy line.
            Assert.Contains("object: /Player/Hair active=True", run);
        }

        [Fact]
        public void ChallengesAreListedByScoreAndSentToTickedFriends()
        {
            string run = HostRun.Scene("J28/challenges.json", 32, dump: true);
            // The two rows arrive on consecutive frames, f4 and f5. No text at all is set on f6,
            // which limits the list to these two.
            Assert.Contains("f4 text: /Item(Clone)/Name = \"DEF The Risen Blade - LV 3\"", run);
            Assert.Contains("f5 text: /Item(Clone)/Name = \"GHI The Doomstrider - LV 12\"", run);
            Assert.DoesNotContain("f6 text:", run);
            // The first row, the lowest score, is rejected through the confirm dialog.
            Assert.Contains("f9 log: Rejecting all players with id: G:3", run);
            Assert.Contains("f13 text: /Item(Clone)/Name = \"No Revenant Found\"", run);
            // The count text goes 1, then 2, then back to 0 by f20. Each value is tied to its
            // frame.
            Assert.Contains("f16 text: /Send/Selected = \"1 Selected\"", run);
            Assert.Contains("f18 text: /Send/Selected = \"2 Selected\"", run);
            Assert.Contains("f20 text: /Send/Selected = \"0 Selected\"", run);
            Assert.Contains("f25 log: Sending challenges to 2 players", run);
            // Shown again, the friends' rows are kept, not destroyed, and nothing is sent.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "Sending challenges"));
            Assert.DoesNotContain("destroy: /Send", run);
            // The parentheses in Item(Clone) are escaped for the regex. Exactly two active rows
            // under /Send/Scroll must be in the dump.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run, "object: /Send/Scroll/Item\\(Clone\\) active=True").Count);
        }

        [Fact]
        public void GameOverReportsEachAchievementAndTheTrackedScoreOnce()
        {
            // 60 frames reaches f50, where every progress report is expected.
            string run = HostRun.Scene("J29/eternal.json", 60, dump: true);
            Assert.Contains("f4 log: Showing UI for type: 0 -- with ID 0", run);
            Assert.Contains("object: /GameCenter/Panel active=True", run);
            // Each achievement's progress value must be reported on f50 itself, not on some other
            // frame.
            foreach (string line in new[] { "mission3 = 100", "reachedGoal = 100", "defender = 50", "invoker = 25", "untouchable = 100",
                "wanderer = 25", "breaker = 50", "eelSlayer = 60", "survivor = 100" })
                Assert.Contains("f50 social: progress " + line, run);
            // Assert.Single makes sure the tracked score is submitted once, not once for each
            // report.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "social: score EternalHighScores = 5000"));
        }

        [Fact]
        public void OutroOffersTheStoryForPostingAndGoesOn()
        {
            string run = HostRun.Scene("J30/eternal.json", 240);
            string story = "At the edge of the void, Grimbold was cut down by The Nameless King and the storm";
            // The story shown on screen ends with a period.
            Assert.Contains("f9 text: /Outro/Story = \"" + story + ".\"", run);
            // The posted text drops that period and appends the hashtag after a space.
            Assert.Contains("f169 log: Setting twitter to: " + story + " #godofblades", run);
            // The score is checked with its thousands separator and is not tied to a frame.
            Assert.Contains("text: /Outro/Score = \"4,200\"", run);
        }

        [Fact]
        public void RevenantFighterIsBuiltFromTheChallengersSavedInfo()
        {
            // Context packs ZED, level 7, helmet 1 with horns, hair, no eyes, weapon 2.
            string run = HostRun.Scene("J27/fighter.json", 100, dump: true);
            Assert.DoesNotContain("error:", run);
            // The enemy bar joins the packed name with the title.
            Assert.Contains("text: /EnemyBar/Name = \"ZED The Grim Warden\"", run);
            Assert.Contains("text: /EnemyBar/Health = \"85 / 85\"", run);
            // The fighter object is named with name, title and level in the same "- LV" form the
            // challenge rows use. Only the helmet from the context survives.
            Assert.Contains("destroy: /ZED The Grim Warden - LV 7/Helmet0", run);
            Assert.Contains("object: /ZED The Grim Warden - LV 7/Helmet1/Horns active=True", run);
            Assert.Contains("object: /ZED The Grim Warden - LV 7/Helmet1/Spikes active=False", run);
            Assert.Contains("destroy: /ZED The Grim Warden - LV 7/Eyes", run);
            Assert.Contains("object: /ZED The Grim Warden - LV 7/Hair active=True", run);
            // The weapon from the context shows up as a clone of a clone under SwordHolder.
            Assert.Contains("object: /ZED The Grim Warden - LV 7/SwordHolder/Cleaver(Clone)(Clone) active=True", run);
        }
    }
}
