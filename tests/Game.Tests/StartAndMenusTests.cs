using Xunit;

namespace Game.Tests
{
    public class StartAndMenusTests
    {
        [Fact]
        public void BootOffAndroidLoadsTheStartScreen()
        {
            Assert.Contains("f1 load: startscreen 1", HostRun.Scene("J1/boot.json", 5));
        }

        [Fact]
        public void LoadingScreenLoadsToLoadAndSavesLastLocation()
        {
            string run = HostRun.Scene("J2/loading.json", 5);
            Assert.Contains("prefs: lastLocation = mapscene", run);
            Assert.Contains("load: mapscene", run);
            string sphere = HostRun.Scene("J2/sphere.json", 5);
            Assert.Contains("load: sword_sphere", sphere);
            Assert.DoesNotContain("lastLocation", sphere);
        }
    }
}
