/*
 * Drives the game through a simulated player loop to check startup and a complete first run. The
 * first test launches with a fresh data directory and checks three things: the first scene becomes
 * "login", a root-level FrontUI object is kept, and no StartLoad object remains. The second test
 * replays walkthrough.txt through Program.Run, checks tutorial state after two clicks and records
 * the bag contents and gold. It then quits, relaunches and checks that the save restores the same
 * bag and gold.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstSceneLoadsLoginKeepingFrontUI()
        {
            GameRun.NewDataDir();
            GameRun.Launch();
            GameRun.FramesUntil(() => Application.loadedLevelName == "login", 10);

            Assert.Equal("login", Application.loadedLevelName);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), go => go.name == "FrontUI" && go.transform.parent == null);
            // The `s != null` test means any StartLoad still returned but already destroyed is not
            // counted.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<StartLoad>(), s => s != null);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void NewPlayerGoesThroughTheTutorialIntoMainAndTheNextLaunchLoadsTheSave()
        {
            GameRun.NewDataDir();
            // A fixed seed makes random outcomes repeat, so the scripted clicks in the walkthrough
            // meet the same game state on every run.
            UnityEngine.Random.InitState(7);
            GameRun.Launch();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "walkthrough.txt")))
            {
                // The test stops at "quit" without running it, so the archive can be read before
                // the test quits the game itself below.
                if (line == "quit")
                {
                    break;
                }
                Program.Run(line);
                if (line == "click IntroHeroBtt1")
                {
                    // the hero picked while Fireball waits for its point is kept, and the skill let go
                    Assert.NotNull(HeroController.instance.currentHero);
                    Assert.Null(UnityEngine.Object.FindObjectOfType<BattleIntroPSkillList>().currentPSkillBtt);
                }
                if (line == "click IntroPSkillBtt2")
                {
                    // Heal, offered when the chief is called, is cast
                    Assert.True(UnityEngine.Object.FindObjectOfType<BattleIntroManager>().pSkills[1].LeftCd() > 0);
                }
            }
            Assert.Equal("main", Application.loadedLevelName);
            Assert.True(GameManager.archive.otherData.finishGuid);
            Assert.Contains(GameManager.archive.maps, m => m.mapName == "level1" && m.finishCount == 1);
            // Empty slots become "-", so both slot order and gaps count when this string is
            // compared after reload.
            string bag = string.Join(",", GameManager.archive.bag.items.ConvertAll(i => i == null ? "-" : i.itemName + i.GetRarity()));
            long gold = GameManager.archive.GetGold();
            Program.Run("quit");
            Assert.True(PlayerPrefs.HasKey("standalone_archive_key"));
            Assert.Empty(PlayerLoop.exceptions);

            // NewDataDir is not called again, so this launch sees the save written by the quit
            // above.
            GameRun.Launch();
            GameRun.FramesUntil(() => Application.loadedLevelName == "login", 10);
            PlayerLoop.Frames(90);
            GameRun.Click("StartGameBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");

            Assert.Equal("main", Application.loadedLevelName);
            Assert.True(GameManager.archive.otherData.finishGuid);
            Assert.Equal(bag, string.Join(",", GameManager.archive.bag.items.ConvertAll(i => i == null ? "-" : i.itemName + i.GetRarity())));
            Assert.Equal(gold, GameManager.archive.GetGold());
        }
    }
}
