using Xunit;

namespace Game.Tests
{
    public class CombatTests
    {
        static string Playing(string scene, int frames)
        {
            foreach (string line in HostRun.Scene(scene, frames, dump: true).Split('\n'))
                if (line.StartsWith("object: /Player/Rig/Anim ")) return line.Substring(line.IndexOf("playing=") + 8).Trim();
            return null;
        }

        [Fact]
        public void StickKeysAndSwipeStartTheirStrikes()
        {
            Assert.Equal("SwipeUp", Playing("J12/strikes.json", 122));
            // The stick held up, then pushed down without coming back under 0.25: no new strike.
            Assert.Equal("Run", Playing("J12/strikes.json", 176));
            Assert.Equal("SwipeDown", Playing("J12/strikes.json", 184));
            Assert.Equal("SlideBack", Playing("J12/strikes.json", 234));
            Assert.Equal("SwipeHorizontal", Playing("J12/strikes.json", 282));
        }

        [Fact]
        public void HingeSwordSwipesHitOncePerSwipeUntilTheEnemyDies()
        {
            // 12 health, 5 a hit: the repeated contact in the first swipe does not count, so the
            // third swipe kills, and the body goes 3 s later.
            string run = HostRun.Scene("J18/swipe.json", 200);
            Assert.Contains("f160 destroy: /Enemy", run);
            Assert.DoesNotContain("error", run);
        }
    }
}
