/*
 * Plays the arena against a local game server held by Online. Each online test logs in as alice,
 * shown as Hero, and adds bob as a rival with his lineup. It then drives the arena panels by
 * clicking and checks both the screens and what the server keeps: each account's current slot, its
 * battles and its replays. Fights are real runs of the pvp1 level waited for frame by frame, so
 * results are read back rather than fixed, and expected scores come from
 * GlobalUtil.calBattleWinScore. One test skips the fight and feeds results straight into saving.
 * The offline test checks that a player without an account is sent to log in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests
    {
        /// <summary>
        /// Single throws unless exactly one active component matches, so each lookup also checks
        /// that no duplicate is shown; inactive copies are skipped.
        /// </summary>
        private static T Shown<T>(System.Func<T, bool> match) where T : Component
        {
            return Object.FindObjectsOfType<T>().Single(c => c.gameObject.activeInHierarchy && match(c));
        }

        // the player's lineup, as the hero picker sets it
        private static void Lineup(string heroName)
        {
            GameRun.Click("BattleHerosBtt");
            Online.Click(Shown<MainUIBattleHeroBtt>(b => b.hero.heroName == heroName).gameObject);
            GameRun.Click("BattleHerosCloseBtt");
        }

        private static void ToPvp()
        {
            // Waits for the pvp1 scene, then runs five more frames before the test reads the
            // battle state.
            GameRun.FramesUntil(() => Application.loadedLevelName == "pvp1");
            PlayerLoop.Frames(5);
        }

        private static GameServer.Slot Entry(Online online, string userName)
        {
            // The server's current record for an account, which holds its lineup, icon, score and
            // win, loss and draw counts.
            return online.server.accounts[userName].current;
        }

        [Fact]
        public void FightMovesTheScoreAndUploadsTheReplay()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                online.Rival("bob", "Bob", "Avalon,Crow");
                GameRun.Click("ArenaBtt");
                MainUIBattleInfoPanel info = Object.FindObjectOfType<MainUIBattleInfoPanel>();
                // A new arena player starts at 1000 points.
                Assert.Equal(new[] { "Hero", "1000" }, new[] { info.playerName.text, info.score.text });
                GameRun.Click("BattleIconBtt");
                Online.Click(Shown<MainUIBattleIconsListBtt>(b => b.icon.sprite.name == "icon2").gameObject);
                Lineup("Crow");
                // Both choices must already be on alice's server slot.
                Assert.Equal(new[] { "Crow", "icon2" }, new[] { Entry(online, "alice").heros, Entry(online, "alice").icon });

                GameRun.Click("BattleMatchBtt");
                GameRun.FramesUntil(() => GameObject.Find("MatchRecord1") != null);
                Assert.Equal("Bob", Online.Find<MainUIBattleMatchRecord>("MatchRecord1").chaName.text);
                GameRun.Click("MatchRecord1SelectBtt");
                GameRun.Click("ComfirmOK");
                // Waits up to 3000 frames for the fight to end; the fight counts as over at Win or
                // any status ordered after it.
                GameRun.FramesUntil(() => BattleNetGameManager.instance != null && BattleNetGameManager.instance.status >= BattleNetGameStatus.Win, 3000);
                PlayerLoop.Frames(60);
                BattleNetGameStatus status = BattleNetGameManager.instance.status;
                // The weight is 1 for a win, 0.5 for a draw and 0 otherwise. Both players start at
                // 1000, so the change is calBattleWinScore(1000, 1000, w).
                float w = status == BattleNetGameStatus.Win ? 1 : status == BattleNetGameStatus.Draw ? 0.5f : 0;
                int change = GlobalUtil.calBattleWinScore(1000, 1000, w);
                // The result screen shows a plus sign only for a change that is not negative. A
                // change of 12 shows +12, -12 shows -12, and 0 shows +0.
                Assert.Equal((change >= 0 ? "+" : string.Empty) + change, Online.Shown("BattleResultScore"));

                GameRun.Click("BattleResultQuitBtt");
                Online.InMain();
                // The battle reaches the server after the return to the main menu, so the test
                // waits until the server holds exactly one.
                GameRun.FramesUntil(() => online.server.battles.Count == 1);
                Assert.Equal(1000 + change, Entry(online, "alice").score);
                // Bob's change is worked out from his own side, with weight 1 - w.
                Assert.Equal(1000 + GlobalUtil.calBattleWinScore(1000, 1000, 1 - w), Entry(online, "bob").score);
                Assert.Equal("Bob", (string)online.server.replays.Values.Single()["defenderName"]);
                GameRun.Click("ArenaBtt");
                GameRun.Click("BattleAttackRecordsBtt");
                GameRun.FramesUntil(() => Object.FindObjectsOfType<MainUIBattleRecord>().Length == 1);
                Assert.Equal("Bob", Object.FindObjectOfType<MainUIBattleRecord>().otherName.text);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void BoardShowsAnotherPlayersHeroesAndChallengesHim()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                online.Rival("bob", "Bob", "Avalon,Crow");
                GameRun.Click("ArenaBtt");
                Lineup("Avalon");
                GameRun.Click("BattleRangeBtt");
                // Two rows are expected, one for alice (shown as Hero) and one for Bob.
                GameRun.FramesUntil(() => Object.FindObjectsOfType<MainUIBattleRangeRecord>().Length == 2);
                MainUIBattleRangeRecord bob = Shown<MainUIBattleRangeRecord>(r => r.playerName.text == "Bob");
                // The player's own row must not offer a watch button.
                Assert.False(Shown<MainUIBattleRangeRecord>(r => r.playerName.text == "Hero").watchBtt.activeSelf);

                Online.Click(bob.watchBtt);
                GameRun.FramesUntil(() => Object.FindObjectOfType<MainUIBattleWatchPanel>().heroBtts[0].hero != null);
                // Bob's lineup is Avalon,Crow, so his third slot must be empty.
                Assert.Equal(new[] { "Avalon", "Crow", null }, Object.FindObjectOfType<MainUIBattleWatchPanel>().heroBtts.Select(b => b.hero != null ? b.hero.heroName : null));
                Online.Click(bob.transform.Find("RangeChallengeBtt").gameObject);
                ToPvp();

                Assert.Equal("Bob", GameManager.matchEntity.chaName);
                // Challenging from the board loads the pvp level with Bob's lineup as the
                // opponent.
                Assert.Equal(new[] { "Avalon", "Crow" }, GameManager.matchEntity.heros.Select(h => h.heroName));
            }
        }

        [Fact]
        public void DefenceShowsItsBadgeRecordReplayAndRevenge()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                string bob = online.Rival("bob", "Bob", "Avalon,Crow");
                List<HeroEntity> heros = GameManager.archive.heros.Where(h => !h.locked).ToList();
                // A saved fight in which bob challenged alice with result 1. The test then expects
                // alice's defence record to show a loss, so result 1 counts for the challenger.
                GameVedioData fight = new GameVedioData { levelName = "pvp1", challengerId = Entry(online, "bob").id, defenderId = Entry(online, "alice").id, challengerName = "Bob", defenderName = "Hero",
                    challengerHeros = heros, defenderHeros = heros, result = 1, battleData = new BattleResultData() };
                // Posted with the value Rival returned for bob, as if his own game had uploaded
                // it.
                online.Post("game/vedio/newsave", new Dictionary<string, string> { ["data"] = JsonUtil.SerializeObject(fight) }, bob);
                // The main menu loads again after the post, before the arena is opened.
                GameManager.instance.TurnToMainMenu();
                Online.InMain();
                GameRun.Click("ArenaBtt");
                Lineup("Avalon");
                // The defence badge shows until the defence records are opened.
                Assert.NotNull(GameObject.Find("BattleDefendTip"));

                GameRun.Click("BattleDefendRecordsBtt");
                GameRun.FramesUntil(() => Object.FindObjectsOfType<MainUIBattleRecord>().Length == 1);
                MainUIBattleRecord record = Object.FindObjectOfType<MainUIBattleRecord>();
                Assert.Equal("Bob", record.otherName.text);
                Assert.True(record.loseResult.activeSelf);
                Assert.Null(GameObject.Find("BattleDefendTip"));
                Online.Click(record.vedioBtt.gameObject);
                GameRun.Click("ComfirmOK");
                ToPvp();
                // The replay button plays the saved fight in rePlay mode. The revenge button below
                // instead starts a new fight in record mode against the same player.
                Assert.Equal(GameVedioMode.rePlay, GameVedioManager.instance.mode);
                Assert.Equal("Bob", Object.FindObjectOfType<BattleNetTopPanel>().challengerName.text);

                GameRun.Click("BattleSetBtt");
                GameRun.Click("BattleSetMainMenuBtt");
                Online.InMain();
                GameRun.Click("ArenaBtt");
                GameRun.Click("BattleDefendRecordsBtt");
                GameRun.FramesUntil(() => Object.FindObjectsOfType<MainUIBattleRecord>().Length == 1);
                Online.Click(Object.FindObjectOfType<MainUIBattleRecord>().revengeBtt.gameObject);
                GameRun.Click("ComfirmOK");
                ToPvp();
                Assert.Equal(GameVedioMode.record, GameVedioManager.instance.mode);
                Assert.Equal("Bob", GameManager.matchEntity.chaName);
            }
        }

        [Fact]
        public void OfflinePlayerTappingTheArenaIsSentToLogIn()
        {
            // No Online server is set up here; the archive comes from GameRun.EnterMain with the
            // UI guide marked done.
            GameRun.EnterMain(a => a.otherData.finishUIGuid = true);
            GameRun.Click("ArenaBtt");
            GameRun.Click("ComfirmOK");
            GameRun.FramesUntil(() => Application.loadedLevelName == "login");

            Assert.Equal("login", Application.loadedLevelName);
            // Being sent to log in must keep the standalone archive.
            Assert.True(GameManager.hasStandaloneArchive);
        }

        [Fact]
        public void ScoreMovesByTheGamesFormulaOnWinLossAndDraw()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                online.Rival("bob", "Bob", "Avalon,Crow");
                // One pass each for a win, a loss and a draw, each starting from the scores the
                // previous pass left.
                foreach (float w in new[] { 1f, 0f, 0.5f })
                {
                    int alice = Entry(online, "alice").score;
                    int bob = Entry(online, "bob").score;
                    // Sets a finished fight's result directly instead of playing one. Saving it
                    // locally and saving the game must carry it to the server.
                    GameVedioManager.vedioData = new GameVedioData { challengerId = Entry(online, "alice").id, defenderId = Entry(online, "bob").id, result = w };
                    GameVedioManager.instance.SaveVedioDataToLocal();
                    GameManager.SaveGame();
                    // Waits until the server has applied the result to alice's score.
                    GameRun.FramesUntil(() => Entry(online, "alice").score != alice);

                    Assert.Equal(alice + GlobalUtil.calBattleWinScore(alice, bob, w), Entry(online, "alice").score);
                    // Each side moves by the formula from its own view, using the scores from
                    // before the pass; on the draw pass both use w = 0.5.
                    Assert.Equal(bob + GlobalUtil.calBattleWinScore(bob, alice, 1 - w), Entry(online, "bob").score);
                }
                // The three passes must leave alice's slot with one win, one loss and one draw.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { Entry(online, "alice").wins, Entry(online, "alice").loses, Entry(online, "alice").draws });
            }
        }
    }
}
