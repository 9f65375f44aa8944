// Start program: reads the options, builds the scene and runs one command a line from standard input, doing the engine's part.
using System;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        RuntimePlatform platform = RuntimePlatform.Android;
        string prefs = null;
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--platform" && i + 1 < args.Length && Enum.TryParse(args[i + 1], out platform)
                && (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.LinuxPlayer)) {
                i++;
            } else if (args[i] == "--prefs" && i + 1 < args.Length) {
                prefs = args[++i];
            } else {
                Console.Error.WriteLine("usage: Host [--platform Android|IPhonePlayer|LinuxPlayer] [--prefs FILE]");
                return 2;
            }
        }
        Scenes.Start(platform, prefs);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
            if (!Commands.Run(line)) {
                break;
            }
        }
        return 0;
    }
}
