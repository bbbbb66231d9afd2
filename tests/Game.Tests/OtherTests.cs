using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OtherTests
    {
        [Fact]
        public void TiltPanAndLookMoveWithinTheirRange()
        {
            string run = HostRun.Scene("J32/tilt.json", 60, dump: true);
            Assert.Contains("object: /TiltCamera active=True position=(2, 1, 0)", run);
            Assert.Contains("object: /PanCamera active=True position=(3.333, 0, 0)", run);
            Assert.Contains("object: /LookCamera/Aim active=True position=(0, -0.866, 0.5)", run);
            Vector3 push = GameObject.Find("Ball").rigidbody.velocity;
            Assert.True(push.x > 0 && push.y < 0 && push.x < -push.y / 5, push.ToString());
            Assert.Contains("object: /LookCamera/Aim active=True position=(0, 0.866, 0.5)", HostRun.Scene("J32/tilt.json", 60, "Android", true));
        }

        [Fact]
        public void OldMapMovesBetweenItsSpotsAndFillsTheInfoBar()
        {
            Assert.Contains("object: /MenuCamera active=True position=(0, 1, -7)", HostRun.Scene("J33/map.json", 39, dump: true));
            string run = HostRun.Scene("J33/map.json", 91, dump: true);
            Assert.Contains("f42 text: /InfoBar/Name = \"The Gate\"", run);
            Assert.Contains("f75 text: /InfoBar/Detail = \"Storm the keep\"", run);
            Assert.Contains("object: /MenuCamera active=True position=(5, 2, -4)", run);
            Assert.Contains("object: /North/Broad active=False", run);
            Assert.Contains("object: /South/Marsh active=False", run);
            Assert.Contains("f92 load: keep", HostRun.Scene("J33/map.json", 100));
        }

        [Fact]
        public void DevToolsDoNothingOffTheEditorAndRatingShowsItsStars()
        {
            Assert.Equal("", HostRun.Scene("J33/tools.json", 10));
            Transform stars = GameObject.Find("Rating").transform;
            bool[] shown = new bool[5];
            for (int i = 0; i < 5; i++) shown[i] = stars.Find("S" + (i + 1)).renderer.enabled;
            Assert.Equal(new[] { true, true, true, false, false }, shown);
        }
    }
}
