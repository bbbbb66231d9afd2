using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J17 (each sword power fired through the sword's UsePower, as the power button does) and J19
    // (level hazards and set pieces). After a run the scene's objects stay readable until the next run.
    public class PowersAndHazardsTests
    {
        static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

        [Fact]
        public void GroundPoundHitsEveryEnemyForTenThrowsRagdollsUpAndSlowsTime()
        {
            string run = HostRun.Scene("J17/groundpound.json", 10);
            Assert.Contains("text: /KnightBar/Text = \"90 / 100\"", run);
            Assert.Contains("destroy: /Squire", run);
            Assert.True(Get<Rigidbody>("Ragdoll(Clone)/Torso").velocity.y > 0);
            Assert.Equal(0.25f, Time.timeScale);
            HostRun.Scene("J17/groundpound.json", 80);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AlacrityDoublesSwordDamageForHalfASecondOfQuarterSpeed()
        {
            HostRun.Scene("J17/alacrity.json", 10);
            Assert.Equal(0.25f, Time.timeScale);
            Assert.Equal(20f, Get<SwordDescription>("Blade").damage);
            Assert.Equal(2f, Get<SwordDescription>("Blade").swordDamage);
            string run = HostRun.Scene("J17/alacrity.json", 200);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(10f, Get<SwordDescription>("Blade").damage);
            Assert.Contains("destroy: /Power(Clone)", run);
        }

        [Fact]
        public void SolarflareGivesTheSwordThirtyDamageForFiveSeconds()
        {
            HostRun.Scene("J17/solarflare.json", 10);
            Assert.Equal(30f, Get<SwordDescription>("Blade").damage);
            Assert.True(Get<SwordDescription>("Blade").killDisappearImmediately);
            Assert.True(Get<Light>("Blade/Mesh/SolarFlare_Root/Glow").enabled);
            HostRun.Scene("J17/solarflare.json", 200);
            Assert.Equal(10f, Get<SwordDescription>("Blade").damage);
            Assert.False(Get<Light>("Blade/Mesh/SolarFlare_Root/Glow").enabled);
        }

        [Fact]
        public void WeaponShatterMultipliesBladeDamageByFiveForFiveSeconds()
        {
            HostRun.Scene("J17/weaponshatter.json", 10);
            Assert.Equal(5f, Get<SwordDescription>("Blade").GetSwordDamage());
            string run = HostRun.Scene("J17/weaponshatter.json", 200);
            Assert.Equal(1f, Get<SwordDescription>("Blade").GetSwordDamage());
            Assert.Contains("destroy: /Player/Sword/Flare(Clone)", run);
        }

        [Fact]
        public void InstantDeathHitsOneEnemyForThirtyAndPullsItsRagdollTowardTheVoid()
        {
            string run = HostRun.Scene("J17/instantdeath.json", 10);
            Assert.Contains("text: /KnightBar/Text = \"0 / 30\"", run);
            Assert.DoesNotContain("SquireBar", run);
            Vector3 pull = Get<Rigidbody>("Ragdoll(Clone)/Torso").velocity;
            Assert.True(pull.y > 0 && pull.z > 0);
        }

        [Fact]
        public void HallowChargeSticksToTheEnemyItHitsThenExplodesForFive()
        {
            string run = HostRun.Scene("J17/hallowcharge.json", 10);
            Assert.Contains("text: /KnightBar/Text = \"90 / 100\"", run);
            Assert.Equal("root", GameObject.Find("Charge(Clone)").transform.parent.name);
            Assert.True(Get<Rigidbody>("Charge(Clone)/Release/root").isKinematic);
            run = HostRun.Scene("J17/hallowcharge.json", 70);
            Assert.Contains("f35 text: /KnightBar/Text = \"85 / 100\"", run);
            Assert.Contains("destroy: /Charge(Clone)", run);
        }

        [Fact]
        public void TowerShieldSlowsEnemiesInItsFieldForEightSecondsThenReleasesThem()
        {
            HostRun.Scene("J17/towershield.json", 10);
            Assert.True(Get<UpperBodyPhysics>("Knight/Rig").forceSpeedModifier);
            Assert.True(Get<MovementScript>("Knight").GetVelocity() < 2f);
            string run = HostRun.Scene("J17/towershield.json", 260);
            Assert.Contains("f244 destroy: /Power(Clone)", run);
            Assert.False(Get<UpperBodyPhysics>("Knight/Rig").forceSpeedModifier);
        }
    }
}
