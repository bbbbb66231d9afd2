using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CampaignTests
    {
        static T Get<T>(string name, string child = null) where T : Component
        {
            Transform t = GameObject.Find(name).transform;
            return (child == null ? t : t.Find(child)).GetComponent<T>();
        }

        [Fact]
        public void MapOpensTheUnlockedBookAndStartsTheChosenMission()
        {
            string open = HostRun.Scene("J7/mapscene.json", 29, dump: true);
            Assert.Equal(90f, Get<BuildCircleMesh>("Ring").startAngle, 3);
            Assert.Equal(new Color(1, 1, 1, 1), Get<Renderer>("Area1").material.GetColor("_TintColor"));
            Assert.Equal(new Color(0, 0, 0, 1), Get<Renderer>("Area2").material.GetColor("_TintColor"));
            Assert.Equal("mapbg", Get<Renderer>("Background", "Prev").material.mainTexture.name);
            Assert.Equal("bg1", Get<Renderer>("Background", "Current").material.mainTexture.name);
            foreach (string m in new[] { "Mission1", "Mission2", "Mission3" })
                Assert.Contains("object: /Select/List/" + m + "(Clone) active=True", open);
            Assert.DoesNotContain("Mission4(Clone)", open);
            Assert.Contains("object: /Dots/DotLocked(Clone) active=True position=(-2, 0, 0)", open);
            Assert.Contains("object: /Dots/DotOn(Clone) active=True position=(4, 0, 0)", open);
            string run = HostRun.Scene("J7/mapscene.json", 60);
            Assert.Contains("f39 prefs: toLoad = mission1", run);
            Assert.Contains("f39 prefs: currentMission = 1", run);
            Assert.Contains("f40 load: loadingscene", run);
            Assert.Contains("f5 prefs: toLoad = startscreen 1", HostRun.Scene("J7/escape.json", 10));
        }

        [Fact]
        public void CinematicShowsItsStepsThenLoadsTheMission()
        {
            string mid = HostRun.Scene("J9/cinematic.json", 80, dump: true);
            Assert.Contains("f16 text: /Cinematic/Line(Clone) = \"Rise, slayer.\"", mid);
            Assert.Contains("object: /SetA active=False", mid);
            Assert.Contains("object: /SetB active=True", mid);
            Assert.Contains("object: /Text/Block1 active=False", mid);
            Assert.Contains("object: /Text/Block2 active=True", mid);
            Assert.DoesNotContain("load:", mid);
            string run = HostRun.Scene("J9/cinematic.json", 200);
            Assert.Contains("f92 prefs: currentMission = 2", run);
            Assert.Contains("f92 prefs: toLoad = mission2", run);
            Assert.Contains("f92 load: loadingscene", run);
        }

        [Fact]
        public void CinematicSkipIsIgnoredInTheFirstSecond()
        {
            string run = HostRun.Scene("J9/skip.json", 100);
            Assert.DoesNotContain("f14 prefs", run);
            Assert.Contains("f44 prefs: currentMission = 5", run);
            Assert.Contains("f45 load: loadingscene", run);
        }

        [Fact]
        public void ResultsScreenCountsUpGivesATokenAndLoadsOn()
        {
            string run = HostRun.Scene("J11/outro.json", 262);
            Assert.Contains("f4 prefs: numTokens = 1", run);
            Assert.Contains("f4 prefs: xpToNextToken = 0", run);
            Assert.Contains("f4 prefs: currentMission = 3", run);
            Assert.Contains("f4 text: /Outro/Status = \"Chapter complete\"", run);
            Assert.Contains("f113 text: /Outro/Score = \"533\"", run);
            Assert.Contains("f157 text: /Outro/Score = \"12,000\"", run);
            Assert.Contains("f157 text: /Outro/Kills = \"15\"", run);
            Assert.DoesNotContain("currentMission = 4", run);
            Assert.Contains("f260 load: outro", run);
            string survival = HostRun.Scene("J11/survival.json", 60);
            Assert.Contains("f4 text: /Outro/Status = \"A Fearless Charge\"", survival);
            Assert.Contains("f4 cloud: eternalHighScore = 5000", survival);
            Assert.Contains("f4 text: /Outro/High = \"5,000\"", survival);
            Assert.Contains("f34 prefs: toLoad = startscreen 1", survival);
            string sphere = HostRun.Scene("J11/sphere.json", 10);
            Assert.Contains("f2 prefs: toSwordSphereFromMission = 1", sphere);
            Assert.Contains("f2 prefs: toLoad = sword_sphere", sphere);
        }
    }
}
