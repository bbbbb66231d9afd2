/*
 * Checks each sword power, level hazard and objective by running a scene, then reading its log,
 * Time.timeScale and components of the objects left in the scene. Most tests run one scene at a
 * short and then a longer frame count, to see an effect while it lasts and after it ends, so the
 * state checks must sit right after the run they describe. Get reaches a component by path, and
 * After asks whether the log mentions something past a given frame.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J17 (each sword power fired through the sword's UsePower, as the power button does) and J19
    // (level hazards and set pieces). After a run the scene's objects stay readable until the next run.
    public class PowersAndHazardsTests
    {
        /// <summary>
        /// Splits the path once at its first '/'. The head is found with GameObject.Find and the
        /// rest with Transform.Find under it, so "Knight/Rig/root/Trilonade" finds Knight, then
        /// Rig/root/Trilonade below it. A path with no '/' reads the found object's own component.
        /// </summary>
        static T Get<T>(string path) where T : Component { string[] p = path.Split('/', 2); Transform t = GameObject.Find(p[0]).transform; return (p.Length > 1 ? t.Find(p[1]) : t).GetComponent<T>(); }

        // Whether a line printed after that frame mentions what.
        static bool After(string run, int frame, string what)
        {
            // && short-circuits, so only lines containing what are parsed. Those lines must start
            // with 'f' and a frame number ending at the first space: a line like "f551 destroy:
            // /Bolt" gives 551.
            return System.Array.Exists(run.Split('\n'), l => l.Contains(what) && int.Parse(l.Substring(1, l.IndexOf(' ') - 1)) > frame);
        }

        [Fact]
        public void GroundPoundHitsEveryEnemyForTenThrowsRagdollsUpAndSlowsTime()
        {
            // At ten frames, the knight is down 10 of 100, the squire is destroyed, the ragdoll
            // torso moves up, and time runs at quarter speed. By frame 80, time is back to 1.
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
            // While the power lasts, the blade's damage doubles from 10 to 20 and swordDamage
            // reads 2, at timeScale 0.25. By frame 200, time and damage are both restored and the
            // power object is destroyed.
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
            // Ten frames in, damage is 30, kills make bodies vanish at once, and the glow is lit.
            // At 30 fps five seconds is 150 frames, so by frame 200 damage is back to 10 and the
            // glow is off.
            HostRun.Scene("J17/solarflare.json", 10);
            Assert.Equal(30f, Get<SwordDescription>("Blade").damage);
            Assert.True(Get<SwordDescription>("Blade").killDisappearImmediately);
            Assert.True(Get<Light>("SolarFlare_Root/Glow").enabled);
            HostRun.Scene("J17/solarflare.json", 200);
            Assert.Equal(10f, Get<SwordDescription>("Blade").damage);
            Assert.False(Get<Light>("SolarFlare_Root/Glow").enabled);
        }

        [Fact]
        public void WeaponShatterMultipliesBladeDamageByFiveForFiveSeconds()
        {
            // GetSwordDamage reads 5 while the power lasts and 1 after it, and the flare on the
            // sword is destroyed.
            HostRun.Scene("J17/weaponshatter.json", 10);
            Assert.Equal(5f, Get<SwordDescription>("Blade").GetSwordDamage());
            string run = HostRun.Scene("J17/weaponshatter.json", 200);
            Assert.Equal(1f, Get<SwordDescription>("Blade").GetSwordDamage());
            Assert.Contains("destroy: /Player/Sword/Flare(Clone)", run);
        }

        [Fact]
        public void InstantDeathHitsOneEnemyForThirtyAndPullsItsRagdollTowardTheVoid()
        {
            // Only Knight is hit: its bar reads 0 of 30 and no SquireBar line is printed. The
            // ragdoll torso is pulled up and along +z.
            string run = HostRun.Scene("J17/instantdeath.json", 10);
            Assert.Contains("text: /KnightBar/Text = \"0 / 30\"", run);
            Assert.DoesNotContain("SquireBar", run);
            Vector3 pull = Get<Rigidbody>("Ragdoll(Clone)/Torso").velocity;
            Assert.True(pull.y > 0 && pull.z > 0);
        }

        [Fact]
        public void HallowChargeSticksToTheEnemyItHitsThenExplodesForFive()
        {
            // After the hit the knight is at 90, and the charge is parented to a transform named
            // root, with its Release/root body kinematic. At f35 the blast takes five more, down
            // to 85, and the charge is destroyed.
            string run = HostRun.Scene("J17/hallowcharge.json", 10);
            Assert.Contains("text: /KnightBar/Text = \"90 / 100\"", run);
            Assert.Equal("root", GameObject.Find("Charge(Clone)").transform.parent.name);
            Assert.True(GameObject.Find("Charge(Clone)").transform.Find("Release/root").GetComponent<Rigidbody>().isKinematic);
            run = HostRun.Scene("J17/hallowcharge.json", 70);
            Assert.Contains("f35 text: /KnightBar/Text = \"85 / 100\"", run);
            Assert.Contains("destroy: /Charge(Clone)", run);
        }

        [Fact]
        public void TowerShieldSlowsEnemiesInItsFieldForEightSecondsThenReleasesThem()
        {
            // Inside the field, the knight's rig has forceSpeedModifier set and its speed is under
            // 2. At 30 fps eight seconds is 240 frames; the power object goes at f244, and
            // afterwards the flag is cleared.
            HostRun.Scene("J17/towershield.json", 10);
            Assert.True(Get<UpperBodyPhysics>("Knight/Rig").forceSpeedModifier);
            Assert.True(Get<MovementScript>("Knight").GetVelocity() < 2f);
            string run = HostRun.Scene("J17/towershield.json", 260);
            Assert.Contains("f244 destroy: /Power(Clone)", run);
            Assert.False(Get<UpperBodyPhysics>("Knight/Rig").forceSpeedModifier);
        }

        [Fact]
        public void TrilonadeStickyBombIsReleasedSticksToABodyPartAndExplodes()
        {
            // At frame 5 the bomb is free, with no parent and a non-kinematic body. By frame 10 it
            // sits under Knight/Rig/root and is kinematic, which is why Get now reaches it through
            // the knight's path. At f35 it explodes for 20, taking the bar from 100 to 80, and is
            // destroyed in the same frame.
            HostRun.Scene("J17/trilonade.json", 5);
            Assert.Null(GameObject.Find("Trilonade").transform.parent);
            Assert.False(Get<Rigidbody>("Trilonade").isKinematic);
            HostRun.Scene("J17/trilonade.json", 10);
            Assert.Equal("root", GameObject.Find("Trilonade").transform.parent.name);
            Assert.True(Get<Rigidbody>("Knight/Rig/root/Trilonade").isKinematic);
            string run = HostRun.Scene("J17/trilonade.json", 40);
            Assert.Contains("f35 text: /KnightBar/Text = \"80 / 100\"", run);
            Assert.Contains("f35 destroy: /Knight/Rig/root/Trilonade", run);
        }

        [Fact]
        public void LightningStrikeBoltsHitNearEnemiesForThreeForEighteenSeconds()
        {
            // The bar reads 97 at f80 and 73 at f539, 27 in all, nine hits of 3. Eighteen seconds
            // at 30 fps is 540 frames, so no Bolt line may follow f550 and no KnightBar line may
            // follow f545.
            string run = HostRun.Scene("J17/lightningstrike.json", 700);
            Assert.Contains("f80 text: /KnightBar/Text = \"97 / 100\"", run);
            Assert.Contains("f159 destroy: /Squire", run);
            Assert.Contains("f539 text: /KnightBar/Text = \"73 / 100\"", run);
            Assert.False(After(run, 550, "Bolt") || After(run, 545, "KnightBar"));
            // Afterwards the blade's glow is off and no Vignette is found. Assert.False reads the
            // GameObject through UnityEngine.Object's bool conversion, which is false for null.
            Assert.False(Get<Light>("Blade/Mesh/Glow").enabled);
            Assert.False(GameObject.Find("Vignette"));
        }

        [Fact]
        public void MagmaSprayThrowsThreeBallsPerNewSwipeForThreeSecondsThatStickAndBurn()
        {
            // Split into n pieces means n - 1 matches, so "Ball(Clone)" appears six times in the
            // run. The knight is at 98 at f24 and 85 at f155, a stuck ball is destroyed at f157,
            // and no line mentions Ball after f167.
            string run = HostRun.Scene("J17/magmaspray.json", 200);
            Assert.Equal(6, run.Split("Ball(Clone)").Length - 1);
            Assert.Contains("f24 text: /KnightBar/Text = \"98 / 100\"", run);
            Assert.Contains("f155 text: /KnightBar/Text = \"85 / 100\"", run);
            Assert.Contains("f157 destroy: /Knight/Rig/root/Ball(Clone)", run);
            Assert.False(After(run, 167, "Ball"));
        }

        [Fact]
        public void RapacityWormsBurnAnEnemyThenReturnAndHealThePlayer()
        {
            // The knight's bar reads 99 at f9 and 93 at f201, and the worm is destroyed at f228.
            // The player's health ends at exactly 41.25.
            string run = HostRun.Scene("J17/rapacity.json", 240);
            Assert.Contains("f9 text: /KnightBar/Text = \"99 / 100\"", run);
            Assert.Contains("f201 text: /KnightBar/Text = \"93 / 100\"", run);
            Assert.Contains("f228 destroy: /Worm(Clone)", run);
            Assert.Equal(41.25f, Get<HealthScript>("Player").health);
        }

        [Fact]
        public void CastigateThrowsThreeBatsAtTheEnemyThreeSecondsApartThenGoes()
        {
            // At frame 95 three StickyBombScript objects exist: two are kinematic, and the bat's
            // bomb still moves in +x.
            HostRun.Scene("J17/castigate.json", 95);
            Object[] bombs = Object.FindObjectsOfType(typeof(StickyBombScript));
            Assert.Equal(3, bombs.Length);
            Assert.Equal(2, System.Array.FindAll(bombs, b => ((StickyBombScript)b).rigidbody.isKinematic).Length);
            Assert.True(Get<Rigidbody>("Bat(Clone)/mantabird_root/Bomb").velocity.x > 0);
            // Hits of ten land at f130, f220 and f309, 90 and 89 frames apart, about three seconds
            // at 30 fps. The power object goes at f454.
            string run = HostRun.Scene("J17/castigate.json", 460);
            Assert.Contains("f130 text: /KnightBar/Text = \"90 / 100\"", run);
            Assert.Contains("f220 text: /KnightBar/Text = \"80 / 100\"", run);
            Assert.Contains("f309 text: /KnightBar/Text = \"70 / 100\"", run);
            Assert.Contains("f454 destroy: /Power(Clone)", run);
        }

        [Fact]
        public void ShowAndHideHelpersSwitchTheirObjects()
        {
            // Twenty frames in, each helper has switched its object, Lantern's tag reads Untagged,
            // and Gate's renderer is off. Gate turns on by frame 45 and off again by 110, when
            // time stands at 0.
            string run = HostRun.Scene("J19/switches.json", 20, dump: true);
            Assert.Contains("object: /Banner active=True", run);
            Assert.Contains("object: /Intro/Caption active=False", run);
            Assert.Contains("object: /Door active=False", run);
            Assert.Contains("object: /Fence active=False", run);
            Assert.True(Get<MeshRenderer>("Sign").enabled);
            Assert.Equal("Untagged", GameObject.Find("Lantern").tag);
            Assert.False(Get<MeshRenderer>("Gate").enabled);
            HostRun.Scene("J19/switches.json", 45);
            Assert.True(Get<MeshRenderer>("Gate").enabled);
            HostRun.Scene("J19/switches.json", 110);
            Assert.False(Get<MeshRenderer>("Gate").enabled);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void HazardsEruptHurtPullFloatAndMoveAsTheySay()
        {
            // Over 300 frames, one hit takes the knight to 80 and never to 60. A fireball is
            // destroyed at f242, and eight dumped lines show a fireball at (10, 0, 0).
            string run = HostRun.Scene("J19/hazards.json", 300, dump: true);
            Assert.Contains("f4 text: /KnightBar/Text = \"80 / 100\"", run);
            Assert.DoesNotContain("60 / 100", run);
            Assert.Contains("f242 destroy: /FireBall(Clone)", run);
            Assert.Equal(8, run.Split("object: /FireBall(Clone) active=True position=(10, 0, 0)").Length - 1);
            Assert.True(Get<Rigidbody>("FireBall(Clone)/Core").velocity.y > 0);
            // The absolute dot product accepts Boulder's up vector along (3, -10, 0) either way.
            // Above 0.999 means within about 2.6 degrees.
            Assert.True(Mathf.Abs(Vector3.Dot(GameObject.Find("Boulder").transform.up, new Vector3(3, -10, 0).normalized)) > 0.999f);
            Vector3 pull = Get<Rigidbody>("Crate").velocity;
            // The crate is pulled left and up at a speed of no more than 20, with 0.01 slack for
            // float error. The barrel's velocity must be exactly (2, 0, 0).
            Assert.True(pull.x < 0 && pull.y > 0 && pull.magnitude <= 20.01f);
            Assert.Equal(new Vector3(2, 0, 0), Get<Rigidbody>("Barrel").velocity);
            Assert.Contains("destroy: /Splash(Clone)", run);
            Assert.Contains("object: /Temple active=True position=(-0, 0, -10)", run);
            Assert.Contains("object: /Whale active=True position=(171.845, 1036.948, 1739.843) playing=dive", run);
            Assert.Contains("object: /Manta active=False position=(0, 0, 0) playing=swoop", run);
        }

        [Fact]
        public void TowerAndSkullObjectivesCompleteOnlyWhenTheSwordBreaksThem()
        {
            HostRun.Scene("J19/objectives.json", 11);
            // At frame 11 neither objective is complete. By frame 40 both are: the tower top falls
            // free, its flames are out, its WallScript is gone, and the skull's head was destroyed
            // at f20.
            Assert.False(Get<FireBuffObjective>("Objective").Completed());
            Assert.False(Get<EelCaveSkullExplode>("Skull").Completed());
            string run = HostRun.Scene("J19/objectives.json", 40);
            Assert.True(Get<FireBuffObjective>("Objective").Completed());
            Assert.False(Get<Rigidbody>("Top").isKinematic);
            Assert.False(Get<Light>("Flames").enabled);
            Assert.Null(Get<WallScript>("Wall"));
            Assert.True(Get<EelCaveSkullExplode>("Skull").Completed());
            Assert.Contains("f20 destroy: /Skull/Head", run);
            // The blast throws the broken skull's pieces.
            Assert.True(Get<Rigidbody>("Skull/Shards(Clone)/Piece").velocity.x > 0);
        }

        [Fact]
        public void NamelessKingShadeTakesAnUnlockedSwordWithoutItsPowerAndItsName()
        {
            string run = HostRun.Scene("J19/names.json", 5);
            Assert.Contains("f1 destroy: /Gravebrand(Clone)/Hand/Dusk(Clone)", run);
            SwordFollowerScript hand = Get<SwordFollowerScript>("Gravebrand(Clone)/Hand");
            Assert.StartsWith("Gravebrand", hand.sword.name);
            // The cast to object makes == a plain reference check, bypassing any == overload on
            // the power's type.
            Assert.True((object)hand.sword.power == null);
        }

        [Fact]
        public void MiniMassiveStatueAdvancesStopsShortOfTheTowerAndExplodesNearIt()
        {
            // At frame 150 the statue is at x = 44.955 with the warning shown. At frame 400 it is
            // at 70.005 with the warning and the boom hidden, and by 412 the boom shows.
            string run = HostRun.Scene("J19/minimassive.json", 150, dump: true);
            Assert.Contains("object: /Statue active=True position=(44.955, 0, 0)", run);
            Assert.True(Get<MeshRenderer>("Warning").enabled);
            run = HostRun.Scene("J19/minimassive.json", 400, dump: true);
            Assert.Contains("object: /Statue active=True position=(70.005, 0, 0)", run);
            Assert.False(Get<MeshRenderer>("Warning").enabled);
            Assert.False(Get<MeshRenderer>("Boom").enabled);
            HostRun.Scene("J19/minimassive.json", 412);
            Assert.True(Get<MeshRenderer>("Boom").enabled);
        }

        [Fact]
        public void SpawnedEnemiesGetNamePlatesDepletingTheirSpawnBreaksTheTowerAndTheSwordDropsAStalactite()
        {
            // At frame 90 the stalactite top is still kinematic. By 150 it falls, Ysolde is
            // destroyed at f120, the rope end is at (8, 0, 0), and the tower is not yet broken.
            HostRun.Scene("J19/wave.json", 90);
            Assert.True(Get<Rigidbody>("Stalag/Top").isKinematic);
            string run = HostRun.Scene("J19/wave.json", 150);
            Assert.False(Get<Rigidbody>("Stalag/Top").isKinematic);
            Assert.Contains("f120 destroy: /Ysolde", run);
            Assert.Equal(new Vector3(8, 0, 0), Get<Transform>("Tower/Rope/End").position);
            Assert.False(Get<WizardTowerBreakScript>("Tower").Broken());
            // At frame 210 time runs at 0.3. By 450, Marrow has been destroyed at f200, the tower
            // is broken, its stone falls, the vent is disabled, the rope is destroyed at f428, and
            // time is back at 1.
            HostRun.Scene("J19/wave.json", 210);
            Assert.Equal(0.3f, Time.timeScale);
            run = HostRun.Scene("J19/wave.json", 450);
            Assert.Contains("f200 destroy: /Marrow", run);
            Assert.True(Get<WizardTowerBreakScript>("Tower").Broken());
            Assert.False(Get<Rigidbody>("Stone").isKinematic);
            Assert.False(Get<PyroBurst>("Vent").enabled);
            Assert.Contains("f428 destroy: /Tower/Rope", run);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
