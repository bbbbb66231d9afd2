/*
 * Checks the campaign flow end to end: the map, cinematic, mission, results and tutorial scenes
 * each run through HostRun for a set number of frames. The returned log is then searched for
 * frame-stamped event lines such as "f49 prefs: ..." or, with dump on, "object:" state lines.
 * Several tests run one scene more than once with different frame counts, and each call runs the
 * scene file from its start, so event stamps agree across calls. Get reads components of the
 * objects the latest run left behind, so it must follow the run whose end state it checks.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// Finds an object by name, or, given child, the transform Transform.Find returns under it,
        /// and gives back its component T. With child null, the found object's own component is
        /// read.
        /// </summary>
        static T Get<T>(string name, string child = null) where T : Component
        {
            Transform t = GameObject.Find(name).transform;
            return (child == null ? t : t.Find(child)).GetComponent<T>();
        }

        [Fact]
        public void MapOpensTheUnlockedBookAndStartsTheChosenMission()
        {
            // Twenty-nine frames with dump on gives the map's opening state: the ring angle, area
            // tints, background textures, the three mission entries and the trail dots. Mission4
            // and Mission5 must not have been spawned.
            string open = HostRun.Scene("J7/mapscene.json", 29, dump: true);
            // The precision argument rounds both values to 3 decimals before comparing, so float
            // drift in startAngle below 0.0005 still passes.
            Assert.Equal(90f, Get<BuildCircleMesh>("Ring").startAngle, 3);
            // Colours compare by value, so Area1's tint must be exactly opaque white and Area2's
            // exactly opaque black.
            Assert.Equal(new Color(1, 1, 1, 1), Get<Renderer>("Area1").material.GetColor("_TintColor"));
            Assert.Equal(new Color(0, 0, 0, 1), Get<Renderer>("Area2").material.GetColor("_TintColor"));
            // Background has two children: Prev must still show mapbg while Current shows bg1.
            Assert.Equal("mapbg", Get<Renderer>("Background", "Prev").material.mainTexture.name);
            Assert.Equal("bg1", Get<Renderer>("Background", "Current").material.mainTexture.name);
            foreach (string m in new[] { "Mission1", "Mission2", "Mission3" })
                Assert.Contains("object: /Select/List/" + m + "(Clone) active=True", open);
            Assert.DoesNotContain("Mission4(Clone)", open);
            Assert.DoesNotContain("Mission5(Clone)", open);
            Assert.Contains("object: /Dots/DotLocked(Clone) active=True position=(-2, 0, 0)", open);
            Assert.Contains("object: /Dots/DotOn(Clone) active=True position=(4, 0, 0)", open);
            // A second run to frame 60 without dump logs only events. The choice is written to
            // prefs at f49, and the loading scene loads one frame later, at f50.
            string run = HostRun.Scene("J7/mapscene.json", 60);
            Assert.Contains("f49 prefs: toLoad = mission1", run);
            Assert.Contains("f49 prefs: currentMission = 1", run);
            Assert.Contains("f50 load: loadingscene", run);
            // Run only for its end state: at frame 49, the frame the choice is saved, the Sun
            // light must be on.
            HostRun.Scene("J7/mapscene.json", 49);
            Assert.True(Get<Light>("Sun").enabled);
            // A separate scene that writes toLoad = startscreen 1 by frame 5.
            Assert.Contains("f5 prefs: toLoad = startscreen 1", HostRun.Scene("J7/escape.json", 10));
        }

        [Fact]
        public void CinematicShowsItsStepsThenLoadsTheMission()
        {
            // At frame 80 the cinematic is midway: its first text line is shown, SetA and Block1
            // are off while SetB and Block2 are on, and nothing has been loaded yet.
            string mid = HostRun.Scene("J9/cinematic.json", 80, dump: true);
            Assert.Contains("f16 text: /Cinematic/Line(Clone) = \"Rise, slayer.\"", mid);
            Assert.Contains("object: /SetA active=False", mid);
            Assert.Contains("object: /SetB active=True", mid);
            Assert.Contains("object: /Text/Block1 active=False", mid);
            Assert.Contains("object: /Text/Block2 active=True", mid);
            Assert.DoesNotContain("load:", mid);
            // By frame 200 it has finished, saving mission 2 and requesting the loading scene, all
            // in frame 92.
            string run = HostRun.Scene("J9/cinematic.json", 200);
            Assert.Contains("f92 prefs: currentMission = 2", run);
            Assert.Contains("f92 prefs: toLoad = mission2", run);
            Assert.Contains("f92 load: loadingscene", run);
            // Seventy frames into massive.json, the Brute's rig plays Run at (6, 0, 0), while the
            // Acolyte's rig line must show no clip at (4, 0, 0).
            string crowd = HostRun.Scene("J9/massive.json", 70, dump: true);
            Assert.Contains("object: /Crowd/Brute/Rig/Anim active=True position=(6, 0, 0) playing=Run", crowd);
            Assert.DoesNotContain("object: /Crowd/Acolyte/Rig/Anim active=True position=(4, 0, 0) playing", crowd);
            Assert.Contains("object: /Dragon active=True position=(0, 0, 0) playing=Rise", crowd);
            Assert.Contains("object: /Fire active=True", crowd);
            Assert.Contains("object: /Card active=True", crowd);
            // At 312 frames, the Acolyte and Brute are destroyed at f98 and f101 and the Beast at
            // f301.
            string deaths = HostRun.Scene("J9/massive.json", 312, dump: true);
            Assert.Contains("f301 destroy: /Beast", deaths);
            Assert.Contains("f98 destroy: /Crowd/Acolyte", deaths);
            Assert.Contains("f101 destroy: /Crowd/Brute", deaths);
            // Loaded again at f305, past ten seconds, the crowd times its stagger and death from the load.
            Assert.DoesNotContain("f306 destroy", deaths);
            // After the reload, the Brute's rig must not be back at (6, 0, 0) playing a clip.
            Assert.DoesNotContain("/Crowd/Brute/Rig/Anim active=True position=(6, 0, 0) playing", deaths);
        }

        [Fact]
        public void CinematicSkipIsIgnoredInTheFirstSecond()
        {
            // At HostRun's default 30 frames a second, f14 is under half a second in, inside the
            // ignored first second, so no prefs are written then. The skip at f44, about 1.47 s
            // in, stores mission 5, and the loading scene follows at f45.
            string run = HostRun.Scene("J9/skip.json", 100);
            Assert.DoesNotContain("f14 prefs", run);
            Assert.Contains("f44 prefs: currentMission = 5", run);
            Assert.Contains("f45 load: loadingscene", run);
        }

        [Fact]
        public void CinematicTwoStepsAtItsTimesAsTheTextFadesAndTheCameraHandsBack()
        {
            // Calls the runner directly at 5 frames a second with dump on, so run(n) covers n/5
            // seconds: run(5) is one second, run(360) is 72 s and run(380) is 76 s. Platform and
            // editor keep the Options defaults rather than HostRun's.
            System.Func<int, string> run = n => { var w = new System.IO.StringWriter(); Host.Runner.Run(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Scenes", "J9/two.json"), new Host.Options { frames = n, fps = 5, dump = true }, w); return w.ToString(); };
            string start = run(5);
            // One second in, the Sun is off, the Shot camera is on, and the text is partly faded,
            // with its alpha between 0.43 and 0.45.
            Assert.False(Get<Light>("Sun").enabled);
            Assert.True(Get<Camera>("Shot").enabled);
            Assert.InRange(Get<SpriteText>("Text").Color.a, 0.43f, 0.45f);
            Assert.Contains("object: /Knight active=True position=(0, 0, 0) playing=Run", start);
            // At 72 s the camera has handed back: the Sun and the Cam audio are on, Shot is off,
            // and the text alpha has settled at 0.75, checked to 3 decimals.
            string mid = run(360);
            Assert.True(Get<Light>("Sun").enabled);
            Assert.True(Get<AudioSource>("Cam").isPlaying);
            Assert.False(Get<Camera>("Shot").enabled);
            Assert.Equal(0.75f, Get<SpriteText>("Text").Color.a, 3);
            Assert.Contains("object: /Shot active=True position=(0, 0, 0)", mid);
            Assert.Contains("object: /Bulgha active=True position=(0, 0, 0) playing=Loom", mid);
            Assert.Contains("object: /Knight active=True position=(0, 0, 0) playing=Kneel", mid);
            // The Fade clip must not have started by 72 s; run(380) shows it playing four seconds
            // later.
            Assert.DoesNotContain("playing=fadeinslow", mid);
            Assert.Contains("object: /Fade active=True position=(0, 0, 0) playing=fadeinslow", run(380));
        }

        [Fact]
        public void ResultsScreenCountsUpGivesATokenAndLoadsOn()
        {
            // Over 262 frames of the results screen, the token, the cleared XP and mission 3 are
            // saved at f4. The score counts up from 533 at f113 to 12,000 at f157, and the outro
            // scene loads at f260.
            string run = HostRun.Scene("J11/outro.json", 262);
            Assert.Contains("f4 prefs: numTokens = 1", run);
            Assert.Contains("f4 prefs: xpToNextToken = 0", run);
            Assert.Contains("f4 prefs: currentMission = 3", run);
            Assert.Contains("f4 text: /Outro/Status = \"Chapter complete\"", run);
            Assert.Contains("f113 text: /Outro/Score = \"533\"", run);
            Assert.Contains("f157 text: /Outro/Score = \"12,000\"", run);
            Assert.Contains("f157 text: /Outro/Kills = \"15\"", run);
            // The mission stays at 3 here; it must never be advanced to 4.
            Assert.DoesNotContain("currentMission = 4", run);
            Assert.Contains("f260 load: outro", run);
            // The survival variant writes its high score as a cloud line, shows it with a
            // thousands separator, and at f34 sets the start screen to load.
            string survival = HostRun.Scene("J11/survival.json", 60);
            Assert.Contains("f4 text: /Outro/Status = \"A Fearless Charge\"", survival);
            Assert.Contains("f4 cloud: eternalHighScore = 5000", survival);
            Assert.Contains("f4 text: /Outro/High = \"5,000\"", survival);
            Assert.Contains("f34 prefs: toLoad = startscreen 1", survival);
            // sphere.json sets sword_sphere as the scene to load and records mission 1 in
            // toSwordSphereFromMission.
            string sphere = HostRun.Scene("J11/sphere.json", 10);
            Assert.Contains("f2 prefs: toSwordSphereFromMission = 1", sphere);
            Assert.Contains("f2 prefs: toLoad = sword_sphere", sphere);
            Assert.Contains("f17 prefs: toLoad = retry", HostRun.Scene("J11/retry.json", 30));
        }

        [Fact]
        public void StoryMissionSpawnsInOrderAndItsCompletionRaisesLastMission()
        {
            // At frame 150 with dump on, Guard is gone since f120, Captain stands at (10, 0, 0),
            // the progress icon sits at x = 188.833, Mission3 is inactive, and no Stranger object
            // exists.
            string mid = HostRun.Scene("J8/mission.json", 150, dump: true);
            Assert.Contains("f120 destroy: /Guard", mid);
            Assert.Contains("object: /Captain active=True position=(10, 0, 0)", mid);
            Assert.Contains("object: /HUD/Progress/Bar/Icon active=True position=(188.833, 0, 0)", mid);
            Assert.Contains("object: /Mission3 active=False", mid);
            Assert.DoesNotContain("Stranger", mid);
            // By frame 240, Captain dies at f160. At f221 the mission's completion saves
            // lastMission 3 to the cloud and currentMission 3 to prefs, in the same frame as the
            // outro status.
            string run = HostRun.Scene("J8/mission.json", 240);
            Assert.Contains("f160 destroy: /Captain", run);
            Assert.Contains("f221 cloud: lastMission = 3", run);
            Assert.Contains("f221 prefs: currentMission = 3", run);
            Assert.Contains("f221 text: /Outro/Status = \"Chapter complete\"", run);
            // end.json turns on the map trail and saves mission 5 at f30, then at f151 sets
            // cinematic5 to load through the loading scene.
            string end = HostRun.Scene("J8/end.json", 300);
            Assert.Contains("f30 prefs: enableMapTrail = 1", end);
            Assert.Contains("f30 cloud: lastMission = 5", end);
            Assert.Contains("f30 prefs: currentMission = 5", end);
            Assert.Contains("f151 prefs: toLoad = cinematic5", end);
            Assert.Contains("f151 load: loadingscene", end);
        }

        [Fact]
        public void TutorialLessonsAdvanceOnThePlayersMovesAndItsEndLoadsOn()
        {
            // At frame 360 the lesson dots show one on at x = 1 and one off at x = -1.
            string firstHit = HostRun.Scene("J10/tutorial.json", 360, dump: true);
            Assert.Contains("object: /Tutorial/Dots/DotOn(Clone) active=True position=(1, 0, 0)", firstHit);
            Assert.Contains("object: /Tutorial/Dots/DotOff(Clone) active=True position=(-1, 0, 0)", firstHit);
            // The full 1400-frame run also checks the setup written at f0.
            string run = HostRun.Scene("J10/tutorial.json", 1400);
            Assert.Contains("f0 cloud: weaponUnlock3 = 0", run);
            Assert.Contains("f0 prefs: currentMission = 1", run);
            Assert.Contains("f0 prefs: equippedWeapon = 3", run);
            // at holds the index where the previous expected line was found, and each IndexOf
            // starts there, so every line must appear at or after the one before it. Starting at
            // the match rather than past it works because no expected line begins another: if
            // "f1318 cloud: ..." is found at index k, "f1318 prefs: ..." is searched for from k
            // on.
            int at = 0;
            foreach (string line in new[] { "f61 text: /Tutorial/Left/Text = \"Welcome, slayer\"", "f330 text: /Tutorial/Progress = \"Downswing\"",
                "f465 text: /Tutorial/Progress = \"Upswing\"", "f595 text: /Tutorial/Progress = \"Spinning Slash\"",
                "f766 text: /Tutorial/Progress = \"Parry\"", "f1062 text: /Tutorial/Progress = \"Power\"",
                "f1232 text: /Tutorial/Progress = \"\"", "f1317 destroy: /Shade", "f1318 cloud: lastMission = 2",
                "f1318 prefs: currentMission = 2", "f1379 prefs: toLoad = mapscene", "f1379 load: loadingscene" })
            {
                // Ordinal comparison matches characters exactly, with no culture rules.
                int next = run.IndexOf(line, at, System.StringComparison.Ordinal);
                Assert.True(next >= 0, "missing in order: " + line);
                at = next;
            }
            // No line anywhere in the run may report an error.
            Assert.DoesNotContain("error:", run);
        }
    }
}
