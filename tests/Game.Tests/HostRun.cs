using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Runs a scene file of tests/Game.Tests/Scenes through the host's own loader and loop, and
    // returns what the run printed.
    public static class HostRun
    {
        public static string Scene(string scene, int frames = 60, string platform = "WindowsPlayer", bool dump = false, bool editor = false, float fps = 30)
        {
            StringWriter output = new StringWriter();
            Options options = new Options { frames = frames, platform = platform, dump = dump, editor = editor, fps = fps };
            Runner.Run(Path.Combine(System.AppContext.BaseDirectory, "Scenes", scene), options, output);
            return output.ToString();
        }
    }
}
