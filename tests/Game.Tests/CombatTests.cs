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
            // The sword follows the strike.
            Assert.True(UnityEngine.GameObject.Find("Sword").GetComponent<SwordFollowerScript>().IsSwiping());
            HostRun.Scene("J12/strikes.json", 110);
            Assert.False(UnityEngine.GameObject.Find("Sword").GetComponent<SwordFollowerScript>().IsSwiping());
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
            // third swipe kills, and the body goes 3 s later. The arm then touches a body with no
            // rigidbody.
            string run = HostRun.Scene("J18/swipe.json", 200);
            Assert.Contains("f160 destroy: /Enemy", run);
            Assert.DoesNotContain("error", run);
        }
    

        [Fact]
        public void PowerButtonFiresOnlyWhenFullAndNotWhilePaused()
        {
            // Presses at f130 (still filling), f165 (paused by Escape, resumed by the menu) and
            // f235 (just used) do nothing; the f230 press and the power key (f241) fire the power,
            // whose copy goes 2 s later. The pause holds game time: the intro's effect goes at f269,
            // not f214.
            string run = HostRun.Scene("J16/power.json", 320, dump: true);
            Assert.Contains("f290 destroy: /Charge(Clone)", run);
            Assert.Contains("f301 destroy: /Charge(Clone)", run);
            Assert.Equal(2, run.Split("destroy: /Charge(Clone)").Length - 1);
            Assert.Contains("f269 destroy: /New Game Object", run);
            Assert.Contains("object: /Ready(Clone)", run);
        }

        [Fact]
        public void PlayerRunsAlongThePathAndStopsBeforeTheEnemy()
        {
            string run = HostRun.Scene("J14/path.json", 300, dump: true);
            Assert.Contains("object: /Path/Node0/Player active=True position=(17.716, 0, 0)", run);
            Assert.Contains("object: /Path/Node0/Player/Camera active=True position=(14, 3, -10)", run);
            Assert.Contains("object: /Grounds/Ground1 active=True position=(20, 0, 0)", run);
            Assert.Contains("object: /Terrain/T1 active=True position=(16, 0, 0)", run);
            Assert.DoesNotContain("error:", run);
            // Two units back from 0.6 is more than one interval and less than two.
            Assert.InRange(UnityEngine.GameObject.Find("Path").GetComponent<LevelPath>().GetPosition(0.6f, -2), 0.5f, 0.6f);
        }
    

        [Fact]
        public void SwordHitsKillTheEnemyAndThePlayersDeathBringsTheOutro()
        {
            // 10 health, 5 a hit: the repeated contact at f127 is in the same swipe, so the kill
            // comes with the second swipe at f170; the orb then kills the player. The up-swipe
            // also kills the Thug, who has no ragdoll, at f152.
            // The first hit (5 of 10) breaks the enemy bar to half.
            HostRun.Scene("J13/death.json", 150);
            Assert.Equal(0.5f, UnityEngine.GameObject.Find("EnemyBar").GetComponent<HealthBarScript>().shownFraction);
            // A bleed of 2 a second for 1 s takes 2 of the Thug's 5.
            Assert.InRange(UnityEngine.GameObject.Find("Thug").GetComponent<HealthScript>().health, 2.9f, 3.1f);
            // A log that kills carries the body toward it without stalling.
            Assert.True(UnityEngine.GameObject.Find("Ragdoll(Clone)").transform.Find("Torso").rigidbody.velocity.y > 100);
            string run = HostRun.Scene("J13/death.json", 300, dump: true);
            Assert.Contains("f170 destroy: /Marauder", run);
            Assert.Contains("f152 text: /Score/Boost(Clone) = \" 0\"", run);
            Assert.Contains("object: /Ragdoll(Clone) active=True", run);
            Assert.Contains("f170 text: /Score/Boost(Clone) = \"Marauder 100\"", run);
            Assert.Contains("f173 text: /Outro/Status = \"A Fierce Gambit\"", run);
            Assert.Contains("f173 text: /Outro/Score = \"100\"", run);
            // The guard's shield takes both hits: its pieces fall, then it breaks off, and the
            // guard lives.
            Assert.Contains("object: /P1 active=True", run);
            Assert.Contains("object: /Shield active=True", run);
            Assert.Contains("object: /Guard active=True", run);
            // The blade has no sound of its own (the sword follower has): the hits go on.
            Assert.DoesNotContain("error", run);
        }
    

        [Fact]
        public void EnemiesSwipeShieldsArmourOrbsAndBossesReact()
        {
            string run = HostRun.Scene("J15/enemies.json", 420, dump: true);
            // The frozen warrior shatters under the downward strike; its ice effect goes 2 s later.
            Assert.Contains("destroy: /Frozen/Head", run);
            Assert.Contains("f213 destroy: /Ice(Clone)", run);
            // The reaver swipes at the player in range; the shield breaks its swiping sword and
            // loses its part.
            Assert.Contains("f380 destroy: /Reaver/Sword/EnemyBlade(Clone)", run);
            Assert.Contains("object: /Reaver/Sword/BrokenBlade(Clone)", run);
            Assert.Contains("object: /Part active=True", run);
            // The orb exploded at the passing player and threw its carrier back; the strider walks.
            Assert.Contains("object: /Sorcerer active=True position=(1.2, 0, -76.5)", run);
            Assert.Contains("object: /Strider active=True position=(20, 0, 26)", run);
            // The emissary's plate fell at the hit and came back.
            Assert.Contains("object: /Plate1 active=True", HostRun.Scene("J15/enemies.json", 160, dump: true));
            Assert.Contains("object: /Emissary/Plate1 active=True", run);

            string chosen = HostRun.Scene("J15/void.json", 300, dump: true);
            Assert.Contains("f8 text: /FlyIn/EnemyName = \"Kaelor\"", chosen);
            Assert.Contains("object: /Kaelor active=True position=(-0, 0, -12.989)", chosen);
            // A chosen one's blast gives time back once: the next one's blast still slows it.
            HostRun.Scene("J15/void.json", 415);
            Assert.Equal(0.2f, UnityEngine.Time.timeScale);

            // The king spins, points and fires an orb that the player takes; killed, he rises as
            // the second phase, once: that falls at once and does not rise again.
            // The second phase plays its clips at 1.5 times their speed.
            HostRun.Scene("J15/king.json", 962);
            foreach (UnityEngine.AnimationState clip in UnityEngine.GameObject.Find("The Sable King").GetComponentInChildren<UpperBodyPhysics>().animation)
                Assert.Equal(1.5f, clip.speed);
            string king = HostRun.Scene("J15/king.json", 1000, dump: true);
            Assert.Contains("f850 destroy: /KingOrb(Clone)", king);
            Assert.Contains("f903 destroy: /King", king);
            Assert.Contains("f963 destroy: /The Sable King", king);
            Assert.DoesNotContain("object: /The Sable King", king);
            Assert.DoesNotContain("error", run + chosen + king);
        }
    }
}
