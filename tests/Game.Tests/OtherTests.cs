/*
 * Covers the versus mode, the tilt and key camera controls, the old map, and the screenshot and
 * rating tools. Each test runs a scene through HostRun and then checks its log or the objects the
 * run left in the scene. Reruns of a scene with larger frame counts extend the check to later
 * events.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OtherTests
    {
        [Fact]
        public void VersusPadsStrikeBlockAndTheWinnerIsNamed()
        {
            string round = HostRun.Scene("J31/versus.json", 33, dump: true);
            Assert.Contains("object: /Slayer2/Body/Anim active=True position=(2, 0, 0) playing=SwipeDown", round);
            Assert.Contains("object: /VersusCamera active=True position=(0, 2, 10)", round);
            // Reads each slayer's health and the x scale of its bar's Fill. The bars at 2/3 and
            // 1/3 equal health 20 and 10 over 30.
            float[] health = new float[2], bar = new float[2];
            for (int i = 0; i < 2; i++)
            {
                health[i] = GameObject.Find("Slayer" + (i + 1)).GetComponent<HealthScript>().health;
                bar[i] = GameObject.Find("Bar" + (i + 1)).transform.Find("Fill").localScale.x;
            }
            Assert.Equal(new[] { 20f, 10f }, health);
            Assert.Equal(new[] { 2 / 3f, 1 / 3f }, bar);
            Assert.StartsWith("redSkin", GameObject.Find("Slayer2").transform.Find("Skin").renderer.material.name);
            // ?? "" turns a null material name into an empty string, so DoesNotContain always gets
            // a string.
            Assert.DoesNotContain("redSkin", GameObject.Find("Slayer1").transform.Find("Skin").renderer.material.name ?? "");
            // The full round names Slayer 1 the winner at f40, destroys Slayer2 at f131 and loads
            // versus again at f280.
            string run = HostRun.Scene("J31/versus.json", 300);
            Assert.Contains("f40 text: /Results/Status = \"Slayer 1 wins!\"", run);
            Assert.Contains("f62 destroy: /Ripple(Clone)", run);
            Assert.Contains("f131 destroy: /Slayer2", run);
            Assert.Contains("f280 load: versus", run);
            Assert.DoesNotContain("error:", run);
        }

        [Fact]
        public void TiltPanAndLookMoveWithinTheirRange()
        {
            string run = HostRun.Scene("J32/tilt.json", 60, dump: true);
            Assert.Contains("object: /TiltCamera active=True position=(2, 1, 0)", run);
            Assert.Contains("object: /PanCamera active=True position=(3.333, 0, 0)", run);
            Assert.Contains("object: /LookCamera/Aim active=True position=(0, -0.866, 0.5)", run);
            // Ball must be pushed right and down, with its x speed under a fifth of its downward
            // speed; push.ToString() is the failure message.
            Vector3 push = GameObject.Find("Ball").rigidbody.velocity;
            Assert.True(push.x > 0 && push.y < 0 && push.x < -push.y / 5, push.ToString());
            // The same scene with platform Android and dump on, both passed by position: the Aim's
            // y flips from -0.866 to 0.866.
            Assert.Contains("object: /LookCamera/Aim active=True position=(0, 0.866, 0.5)", HostRun.Scene("J32/tilt.json", 60, "Android", true));
            Assert.Contains("object: /TiltCamera active=True position=(-2, 0.5, 0)", HostRun.Scene("J32/keys.json", 5, dump: true));
        }

        [Fact]
        public void OldMapMovesBetweenItsSpotsAndFillsTheInfoBar()
        {
            // At frame 39 the menu camera is still at (0, 1, -7). By 91 it has moved to (5, 2,
            // -4), and the info bar was filled at f42 and f75.
            Assert.Contains("object: /MenuCamera active=True position=(0, 1, -7)", HostRun.Scene("J33/map.json", 39, dump: true));
            string run = HostRun.Scene("J33/map.json", 91, dump: true);
            Assert.Contains("f42 text: /InfoBar/Name = \"The Gate\"", run);
            Assert.Contains("f75 text: /InfoBar/Detail = \"Storm the keep\"", run);
            Assert.Contains("object: /MenuCamera active=True position=(5, 2, -4)", run);
            Assert.Contains("object: /North/Broad active=False", run);
            Assert.Contains("object: /South/Marsh active=False", run);
            // One frame after the 91-frame run ends, keep loads at f92.
            Assert.Contains("f92 load: keep", HostRun.Scene("J33/map.json", 100));
        }

        [Fact]
        public void ScreenshotToolCapturesInTheEditorAndRatingShowsItsStars()
        {
            // Run with editor on. The logged path is relative to the working directory, the same
            // one Directory.GetDirectories reads below.
            Assert.Contains("f2 log: Took screenshot to: ../screenshots/screen_", HostRun.Scene("J33/tools.json", 10, editor: true));
            // Sorts the folders by name and checks the last one for the first capture file.
            string[] folders = System.IO.Directory.GetDirectories("../screenshots");
            System.Array.Sort(folders);
            Assert.True(System.IO.File.Exists(folders[folders.Length - 1] + "/screencapture0.png"));
            Transform stars = GameObject.Find("Rating").transform;
            // Reads whether each star, S1 to S5, renders; the rating shows three.
            bool[] shown = new bool[5];
            for (int i = 0; i < 5; i++) shown[i] = stars.Find("S" + (i + 1)).renderer.enabled;
            Assert.Equal(new[] { true, true, true, false, false }, shown);
            // Held V captures every frame, however fast the frames come.
            string fast = HostRun.Scene("J33/tools.json", 8, editor: true, fps: 100);
            // At 100 fps, the 8-frame run's log lines stamped f4 to f8 are counted. The space
            // required after the digit excludes f40 and higher, so five matches mean one capture
            // in each of those frames.
            Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(fast, "f[4-8] log: Took").Count);
        }
    }
}
