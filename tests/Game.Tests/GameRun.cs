using System;
using System.IO;
using System.Reflection;
using System.Threading;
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
            // a fresh process has no save of the last run still on its way from a worker thread
            for (int i = 0; i < 100 && ThreadPool.PendingWorkItemCount > 0; i++)
            {
                Thread.Sleep(10);
            }
            Thread.Sleep(10);
            ((System.Collections.IList)typeof(ThreadLoom).GetField("_actions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            PlayerLoop.Reset();
            UnityEngine.Random.InitState(1);
            PlayerLoop.scenes = SceneTable.Build();
            GameManager.gameMode = GameMode.SingleBattle;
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

        // a fresh launch up to the login screen
        public static void ToLogin()
        {
            NewDataDir();
            Launch();
            FramesUntil(() => Application.loadedLevelName == "login", 10);
            PlayerLoop.Frames(2);
        }

        // an offline start with a new archive, taken to the main menu as the tutorial's end takes it; prepare changes the archive before the menu is built
        public static void EnterMain(Action<GameArchiveEntity> prepare = null)
        {
            ToLogin();
            GameLogin.instance.StartGameWithStandaloneArchive();
            FramesUntil(() => Application.loadedLevelName == "battleIntro");
            GameManager.archive.otherData.finishGuid = true;
            if (prepare != null)
            {
                prepare(GameManager.archive);
            }
            GameManager.instance.TurnToMainMenu();
            FramesUntil(() => Application.loadedLevelName == "main");
            PlayerLoop.Frames(90);
        }

        // the host's drag from one object onto another
        public static void Drag(GameObject source, GameObject target)
        {
            Program.Drag(source, target, Vector2.zero);
        }

        public static void Drag(string from, string to)
        {
            Drag(Program.Find(from, 1), Program.Find(to, 1));
        }

        // the host's click on the N-th active object of that name
        public static void Click(string name, int index = 1)
        {
            GameObject go = Program.Find(name, index);
            if (go == null)
            {
                throw new InvalidOperationException("no active object " + name);
            }
            Program.Click(go);
        }
    }
}
