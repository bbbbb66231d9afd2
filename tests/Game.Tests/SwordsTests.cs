/*
 * Covers the sword flow: the picker that lists unlocked swords and equips one, the sword sphere
 * that spends tokens, the password puzzle, library check-ins with their cooldown, and the XP
 * store. Each test reads the transcript from HostRun.Scene. Unlocks appear as cloud writes of
 * weaponUnlock keys, and spending appears as prefs writes of numTokens or xp. The library test
 * points FOURSQUARE_URL at a local file so the check-in lookup reads a fixed response.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class SwordsTests
    {
        [Fact]
        public void SwordPickerListsUnlockedSwordsAndThePlayerEquipsTheChosenOne()
        {
            string run = HostRun.Scene("J22/picker.json", 50, dump: true);
            Assert.Contains("/Selector/List/AshenItem(Clone)", run);
            Assert.Contains("/Selector/List/CrimsonItem(Clone)", run);
            // A locked sword gets no item in the list.
            Assert.DoesNotContain("BrightItem(Clone)", run);
            Assert.Contains("f40 prefs: equippedWeapon = 5", run);
            Assert.Contains("object: /Player/SwordFollower/Crimson(Clone) active=True", run);
        }

        [Fact]
        public void SwordSphereSpendsATokenOnTheSnappedSwordAndRefusesWithoutOne()
        {
            string run = HostRun.Scene("J23/sphere.json", 235, dump: true);
            Assert.Contains("f1 text: /UI/XP/Tokens/Count = \"2\"", run);
            Assert.Contains("f20 text: /UI/Confirm/Text = \"Remember Bright?\"", run);
            // The token drops from 2 to 1 on the same frame, f59, that the unlock is written.
            Assert.Contains("f59 prefs: numTokens = 1", run);
            Assert.Contains("f59 cloud: weaponUnlock1 = 0", run);
            // A puzzle sword's word typed after a cancel unlocks nothing.
            Assert.Contains("f181 prefs: numTokens = 0", run);
            // The second unlock spends the last token, again on the same frame.
            Assert.Contains("f181 cloud: weaponUnlock2 = 0", run);
            Assert.Contains("ZoomCam active=True position=(0, 0, -48.348) playing=zoom", run);
            Assert.Contains("log: REPORTED swords_all: 50", run);
            // Splitting on the text gives one more piece than there are matches, so two pips are
            // on.
            Assert.Equal(2, run.Split("object: /UI/Pips/PipOn(Clone)").Length - 1);
            Assert.DoesNotContain("error:", run);
            // The longer run never confirms Ashen. It ends by setting jumpToLoreseeker at f339 and
            // loading at f340.
            string library = HostRun.Scene("J23/sphere.json", 345);
            Assert.DoesNotContain("Remember Ashen", library);
            Assert.DoesNotContain("weaponUnlock0", library);
            Assert.Contains("f339 prefs: jumpToLoreseeker = 1", library);
            Assert.Contains("f340 load: loadingscene", library);
        }

        [Fact]
        public void PuzzleUnlocksOnlyOnTheRightWord()
        {
            string right = HostRun.Scene("J24/puzzle.json", 10);
            Assert.Contains("cloud: weaponUnlock7 = 0", right);
            Assert.Contains("prefs: toLoad = sword_sphere", right);
            Assert.Contains("load: loadingscene", right);
            string wrong = HostRun.Scene("J24/wrong.json", 10);
            // A wrong word leaves the password shown and neither unlocks nor loads anything.
            Assert.Contains("text: /Dialog/Password = \"-Marimna-\"", wrong);
            Assert.DoesNotContain("weaponUnlock7", wrong);
            Assert.DoesNotContain("load:", wrong);
        }

        [Fact]
        public void LibraryCheckinPastTheCooldownOpensTheUnlockAndWithinItShowsTheTimeLeft()
        {
            // The file URL serves the bundled check-in response. The variable stays set for the
            // rest of the process.
            Environment.SetEnvironmentVariable("FOURSQUARE_URL", "file://" + Path.Combine(AppContext.BaseDirectory, "Scenes", "J25", "service", "checkins.json"));
            string run = HostRun.Scene("J25/libraries.json", 120);
            Assert.Contains("f9 text: /Libraries/Found = \"Riverside Public Library\"", run);
            // The check-in count and the unlock flag are both written on f19.
            Assert.Contains("f19 prefs: 4sqcheckins = 1", run);
            Assert.Contains("f19 prefs: showLibraryUnlocks = 1", run);
            Assert.Contains("load: loreseeker_unlock", run);
            Assert.Contains("prefs: loreseekerStageSeen = 1", run);
            Assert.Contains("f25 cloud: weaponUnlock6 = 0", run);
            // Only the key prefix is checked, so any stored value passes.
            Assert.Contains("f25 prefs: lastLibraryUnlock = ", run);
            Assert.Contains("f88 load: sword_sphere", run);
            string cooldown = HostRun.Scene("J25/cooldown.json", 30);
            // The hours left are matched as any whole number.
            Assert.Matches(new Regex("f1 text: /Libraries/Wait/Text = \"\\d+ hours\""), cooldown);
            Assert.DoesNotContain("Identifying", cooldown);
            Assert.DoesNotContain("4sqcheckins", cooldown);
            Assert.DoesNotContain("error:", cooldown);
        }

        [Fact]
        public void StoreShowsTheEquippedSwordAndSellsOnlyForEnoughXp()
        {
            string run = HostRun.Scene("J26/store.json", 10);
            Assert.Contains("f1 text: /Details/Name = \"Bright\"", run);
            Assert.Contains("f1 text: /Store/Row(Clone)/Label = \"Crimson\"", run);
            // Buying the unlock leaves 700 xp, and the cloud write records it.
            Assert.Contains("prefs: xp = 700", run);
            Assert.Contains("cloud: weaponUnlock2 = 0", run);
            // A 2000xp sword is shown but never sold, and xp never goes below zero.
            Assert.Contains("f5 text: /Details/Cost = \"2000xp\"", run);
            Assert.DoesNotContain("weaponUnlock5", run);
            Assert.DoesNotContain("prefs: xp = -", run);
        }
    }
}
