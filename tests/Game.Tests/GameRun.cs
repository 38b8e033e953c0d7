using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts each test from nothing, as a fresh launch of the player: its own data folder, no objects, the host's scene table.
    public static class GameRun
    {
        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            return dir;
        }

        public static void Reset()
        {
            PlayerLoop.Reset();
            PlayerLoop.scenes = SceneTable.Build();
        }

        public static void Launch()
        {
            Reset();
            PlayerLoop.Start(SceneTable.first);
        }

        public static void FramesUntil(Func<bool> done, int max = 600)
        {
            for (int i = 0; i < max && !done(); i++)
            {
                PlayerLoop.Frame();
            }
        }
    }
}
