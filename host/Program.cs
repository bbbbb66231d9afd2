// The host program: does the engine's part for the game's scripts on the engine stand-in.
// Usage: Host SCENE.json [--frames N] [--fps F] [--prefs FILE] [--platform NAME] [--seed N] [--dump] [--debug-build] [--editor]
using System;
using System.Globalization;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Host SCENE.json [--frames N] [--fps F] [--prefs FILE] [--platform NAME] [--seed N] [--dump] [--debug-build] [--editor]");
                return 2;
            }
            Options options = new Options();
            string scene = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--frames": options.frames = int.Parse(args[++i]); break;
                    case "--fps": options.fps = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--prefs": options.prefs = args[++i]; break;
                    case "--platform": options.platform = args[++i]; break;
                    case "--seed": options.seed = int.Parse(args[++i]); break;
                    case "--dump": options.dump = true; break;
                    case "--debug-build": options.debugBuild = true; break;
                    case "--editor": options.editor = true; break;
                    default: scene = args[i]; break;
                }
            }
            Runner.Run(scene, options, Console.Out);
            return 0;
        }
    }
}
