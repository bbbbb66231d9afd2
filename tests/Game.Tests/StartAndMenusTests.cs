/*
 * Runs the boot, loading, options, pause, performance and start-screen scenes. The tests check
 * their transcripts together with live engine state read after each run, such as Time.timeScale,
 * AudioListener.volume and components found with GameObject.Find. Those reads see whatever the
 * last run left behind, so each one has to follow the run that set it. Android runs are chosen by
 * passing the platform name. One test calls Runner.Run directly so it can also turn on a debug
 * build and collect output in a StringWriter.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartAndMenusTests
    {
        [Fact]
        public void BootOffAndroidLoadsTheStartScreen()
        {
            // Off Android, the boot needs no expansion check and loads the start screen by frame
            // 1.
            Assert.Contains("f1 load: startscreen 1", HostRun.Scene("J1/boot.json", 5));
        }

        [Fact]
        public void BootOnAndroidReadsTheExpansionFileOrRequestsItOnce()
        {
            // A fresh folder named with a GUID, using the dash-free "N" format, starts each run
            // empty of expansion files.
            string folder = Path.Combine(Path.GetTempPath(), "obb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The variable is process-wide, so it is cleared again in the finally block.
                Environment.SetEnvironmentVariable("EXPANSION_FILES_PATH", folder);
                string empty = HostRun.Scene("J1/boot.json", 30, "Android");
                // Over 30 frames with no file, the request must appear on exactly one line, not on
                // every frame, and no scene may load.
                Assert.Single(empty.Split('\n'), l => l.Contains("expansion file requested"));
                Assert.DoesNotContain("load:", empty);
                // With the file in place, a second boot loads the start screen within 5 frames and
                // makes no request.
                File.WriteAllText(Path.Combine(folder, "main.1.game.obb"), "data");
                string present = HostRun.Scene("J1/boot.json", 5, "Android");
                Assert.Contains("load: startscreen 1", present);
                Assert.DoesNotContain("requested", present);
            }
            finally
            {
                // Cleanup runs even when an assertion fails, so later tests never see the folder
                // or the variable.
                Environment.SetEnvironmentVariable("EXPANSION_FILES_PATH", null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LoadingScreenLoadsToLoadAndSavesLastLocation()
        {
            string run = HostRun.Scene("J2/loading.json", 5);
            Assert.Contains("prefs: lastLocation = mapscene", run);
            Assert.Contains("load: mapscene", run);
            Assert.Contains("destroy: /NamelessKing", run);
            // The tip is matched against an alternation because either of two tips can appear.
            Assert.Matches("text: /Tip = \"(Block with your shield.|Swipe to strike.)\"", run);
            string sphere = HostRun.Scene("J2/sphere.json", 5);
            Assert.Contains("load: sword_sphere", sphere);
            // A sword_sphere load does not record lastLocation.
            Assert.DoesNotContain("lastLocation", sphere);
            string none = HostRun.Scene("J2/default.json", 5);
            // With nothing to load, the scene falls back to the start screen.
            Assert.Contains("load: startscreen 1", none);
            Assert.Contains("destroy: /WhisperingLady", none);
        }

        [Fact]
        public void OptionsSaveTheSettingsThatTheGameApplies()
        {
            string run = HostRun.Scene("J4/options.json", 12);
            Assert.Contains("prefs: foursquaredist = 200", run);
            // The distance is written as 200 first, then 0 on both f3 and f4.
            Assert.Contains("f3 prefs: foursquaredist = 0", run);
            Assert.Contains("f4 prefs: foursquaredist = 0", run);
            // Removing "\r" lets the "\n" joins match on any line ending. The three joined lines
            // pin the order: the Fancy mark and the value 1 on f5, then 0 on f6.
            Assert.Contains("f5 text: /Fancy = \"x\"\nf5 prefs: FancyGraphics = 1\nf6 prefs: FancyGraphics = 0", run.Replace("\r", ""));
            Assert.Contains("f7 prefs: buttonSide = 0", run);
            Assert.Contains("f9 prefs: musicVolume = 0.5", run);
            // The chosen volumes are read from the live objects after the options run.
            Assert.Equal(0.5f, GameObject.Find("Music").audio.volume);
            Assert.Equal(0f, AudioListener.volume);
            // The hud run applies the saved settings: button position, music and listener volumes,
            // and bloom.
            string hud = HostRun.Scene("J4/hud.json", 3, dump: true);
            Assert.Contains("object: /HUD/PowerButton active=True position=(0, 0, 0)", hud);
            Assert.Equal(0.25f, GameObject.Find("Music").audio.volume);
            Assert.Equal(0.5f, AudioListener.volume);
            Assert.True(GameObject.Find("Camera").GetComponent<BloomAndLensFlares>().enabled);
        }

        [Fact]
        public void PauseMenuPausesResumesAndLeaves()
        {
            // Each call starts the scene afresh for the given frame count. The growing counts (3,
            // 30, 60, 71, 80) sample successive states of one recording.
            string open = HostRun.Scene("J6/pause.json", 3, dump: true);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("object: /Menu/Panel active=True", open);
            string closed = HostRun.Scene("J6/pause.json", 30, dump: true);
            // With the panel closed at 30 frames, time is still stopped; it runs again only by 60
            // frames.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("object: /Menu/Panel active=False", closed);
            HostRun.Scene("J6/pause.json", 60);
            Assert.Equal(1f, Time.timeScale);
            string background = HostRun.Scene("J6/pause.json", 71, dump: true);
            // At 71 frames the game is paused again and the panel is back.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("object: /Menu/Panel active=True", background);
            string map = HostRun.Scene("J6/pause.json", 80);
            // Leaving for the map writes toLoad on f71 and loads the loading scene on the next
            // frame.
            Assert.Contains("f71 prefs: toLoad = mapscene\nf72 load: loadingscene", map.Replace("\r", ""));
            string yes = HostRun.Scene("J6/mission.json", 60);
            Assert.Contains("text: /Outro/Status", yes);
            Assert.Contains("f39 prefs: toLoad = startscreen 1\nf40 load: loadingscene", yes.Replace("\r", ""));
        }

        [Fact]
        public void PauseMenuStaysShutOnceThePlayerIsDead()
        {
            string dead = HostRun.Scene("J6/dead.json", 5, dump: true);
            Assert.Contains("text: /Outro/Status", dead);
            Assert.Contains("object: /Menu/Panel active=False", dead);
            string run = HostRun.Scene("J6/dead.json", 20);
            // A dead player is sent on with toLoad set to dead.
            Assert.Contains("f5 prefs: toLoad = dead\nf6 load: loadingscene", run.Replace("\r", ""));
        }

        [Fact]
        public void PerformanceLevelFollowsThePlatformAndCycles()
        {
            StringWriter output = new StringWriter();
            // Calling Runner.Run directly allows debugBuild, which the FPS text assertion depends
            // on.
            Runner.Run(Path.Combine(AppContext.BaseDirectory, "Scenes", "J5/perf.json"), new Options { frames = 20, platform = "Android", debugBuild = true }, output);
            string android = output.ToString();
            Assert.Contains("f0 log: setting low performance", android);
            Assert.Contains("destroy: /Sparks", android);
            Assert.False(GameObject.Find("Mesh").renderer.enabled);
            Assert.False(GameObject.Find("Wall").collider.enabled);
            Assert.False(GameObject.Find("Lamp").GetComponent<Light>().enabled);
            // renderer.material returns a per-renderer instance, so its name carries the "
            // (Instance)" suffix.
            Assert.Equal("Low (Instance)", GameObject.Find("Statue").renderer.material.name);
            Assert.Equal("Mobile/Diffuse", GameObject.Find("Glow").renderer.material.shader.name);
            Assert.Equal(Water.WaterMode.Simple, GameObject.Find("Lake").GetComponent<Water>().m_WaterMode);
            Assert.False(GameObject.Find("Fountain").GetComponent<Water>().enabled);
            // The expected text is built from GetFPS's own float so its formatting matches the
            // screen.
            float fps = GameObject.Find("GameManager").GetComponent<FPSManager>().GetFPS();
            Assert.Contains("text: /FPS/Text = \"" + fps + "\"", android);
            string desktop = HostRun.Scene("J5/perf.json", 40);
            // The desktop starts high at f0, drops to low at f29, destroys Sparks at f30 and
            // returns to high at f31.
            Assert.Contains("f0 log: setting high performance\nf29 log: setting low performance\nf30 destroy: /Sparks\nf31 log: setting high performance", desktop.Replace("\r", ""));
            Assert.True(GameObject.Find("Mesh").renderer.enabled);
            Assert.True(GameObject.Find("Fountain").GetComponent<Water>().enabled);
            // The desktop run, made through HostRun.Scene, shows no FPS text.
            Assert.DoesNotContain("/FPS/Text", desktop);
        }

        [Fact]
        public void StartScreenMovesBetweenItsScreens()
        {
            const string scene = "J3/startscreen 1.json";
            string menu = HostRun.Scene(scene, 31, dump: true);
            Assert.Contains("object: /Panels/Menu active=True", menu);
            Assert.Contains("object: /Chaos active=True", menu);
            string credits = HostRun.Scene(scene, 60, dump: true);
            Assert.Contains("object: /Panels/Options active=True", credits);
            Assert.Contains("object: /OptionsSub active=False", credits);
            // Credits sits at y 0.733 while the options subpanel is hidden.
            Assert.Contains("object: /Credits active=True position=(0, 0.733, 0)", credits);
            string options = HostRun.Scene(scene, 115, dump: true);
            Assert.Contains("object: /OptionsSub active=True", options);
            Assert.Contains("object: /Credits active=False", options);
            Assert.Contains("object: /Panels/Menu active=True", HostRun.Scene(scene, 125, dump: true));
            // Back on the main menu, Escape quits and the controller's Jump starts survival again.
            Assert.Equal(StartMenuScript.START, GameObject.Find("StartMenu").GetComponent<StartMenuScript>().current);
            string libraries = HostRun.Scene(scene, 190, dump: true);
            // The libraries screen is shown by moving the camera to z 100; returning to the main
            // area puts it back at the origin.
            Assert.Contains("object: /Main Camera active=True position=(0, 0, 100)", libraries);
            Assert.Contains("object: /Libraries active=True", libraries);
            Assert.Contains("object: /Back active=True", libraries);
            string main = HostRun.Scene(scene, 240, dump: true);
            Assert.Contains("object: /Main Camera active=True position=(0, 0, 0)", main);
            Assert.Contains("object: /MainArea active=True", main);
            Assert.Contains("object: /Libraries active=False", main);
            // At 300 frames the start screen writes toLoad and loads the loading scene on the same
            // frame, f264.
            Assert.Contains("f264 prefs: toLoad = mapscene\nf264 load: loadingscene", HostRun.Scene(scene, 300).Replace("\r", ""));
        }

        [Fact]
        public void StartScreenButtonsLoadTheirScenes()
        {
            string sphere = HostRun.Scene("J3/sphere.json", 3, dump: true);
            // The sphere scene clears jumpToLoreseeker on f1 and opens on the libraries view.
            Assert.Contains("f1 prefs: jumpToLoreseeker deleted", sphere);
            Assert.Contains("object: /Main Camera active=True position=(0, 0, 100)", sphere);
            Assert.Contains("object: /Libraries active=True", sphere);
            Assert.Contains("f40 prefs: toLoad = sword_sphere\nf40 load: loadingscene", HostRun.Scene("J3/sphere.json", 60).Replace("\r", ""));
            string xbox = HostRun.Scene("J3/xbox.json", 60);
            Assert.Contains("f37 prefs: toLoad = eternal\nf37 load: loadingscene", xbox.Replace("\r", ""));
            string dev = HostRun.Scene("J3/dev1.json", 60).Replace("\r", "");
            // The dev scenes chain through dev2 to dev5 before the eel cave is queued through the
            // loading scene.
            Assert.Contains("f2 load: dev2\nf4 load: dev3\nf6 load: dev4\nf37 load: dev5\nf38 prefs: toLoad = eel_cave\nf39 load: loadingscene", dev);
        }
    }
}
