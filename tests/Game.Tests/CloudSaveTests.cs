/*
 * Tests how the archive syncs with the server that Online holds. One test covers which copy wins
 * at login, device or server. One covers how a lost session is recovered with a single relogin
 * before saving again. One covers how an extra save slot is bought with diamonds and switched. The
 * tests read the server's accounts, sessions and request log directly, and each disposes its
 * Online at the end.
 */
using System.Linq;
using Syrivel.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CloudSaveTests
    {
        private static long ServerGold(Online online)
        {
            // The server keeps the account's gold as an object in its shared data, so it is cast
            // to long here.
            return (long)online.server.accounts["alice"].share["gold"];
        }

        [Fact]
        public void ServerCopyWinsOnlyWhenTheCodeSays()
        {
            using (Online online = new Online())
            {
                // The returned device id lets the test relaunch later as this first device.
                string deviceA = online.ToLogin();
                online.OpenAccountPanel();
                Online.Register("Hero", "alice", "pw1");
                Online.InGame();
                long gold = GameManager.archive.gold;

                // a second device has no copy of its own: it takes the server's, plays and saves
                online.ToLogin();
                online.OpenAccountPanel();
                Online.LogIn("alice", "pw1");
                Online.InGame();
                Assert.Equal(gold, GameManager.archive.gold);
                GameManager.archive.AddGold(100);
                GameManager.SaveGame();
                // The wait ends once the server holds the second device's 100 extra gold.
                GameRun.FramesUntil(() => ServerGold(online) == gold + 100);

                // back on the first device: the server's copy came from another device and replaces its own
                online.Relaunch(deviceA);
                // Clearing the request log leaves only the requests of this login to check.
                online.server.requests.Clear();
                GameRun.Click("StartGameBtt");
                // The save request marks the end of the login sync, so the gold is checked after
                // it.
                GameRun.FramesUntil(() => online.server.requests.Contains("game/newarchive/saveArchive"));
                Assert.Equal(gold + 100, GameManager.archive.gold);

                // its next gains miss the server; at the next login its own copy is kept and sent up
                online.server.bannedDevices.Add(SystemInfo.deviceUniqueIdentifier);
                online.server.sessions.Clear();
                GameManager.archive.AddGold(50);
                GameManager.SaveGame();
                GameRun.FramesUntil(() => online.server.requests.Last() == "game/login/relogin");
                // Relaunching without an id stays on the current device, which is unbanned before
                // starting.
                online.Relaunch();
                online.server.bannedDevices.Clear();
                GameRun.Click("StartGameBtt");
                GameRun.FramesUntil(() => ServerGold(online) == gold + 150);
                // The device's own copy, 150 above the start, is kept and also uploaded to the
                // server.
                Assert.Equal(gold + 150, GameManager.archive.gold);
                Assert.Equal(gold + 150, ServerGold(online));
            }
        }

        [Fact]
        public void SessionLostMidRequestRelogsInOnce()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                online.OpenAccountPanel();
                Online.Register("Hero", "alice", "pw1");
                Online.InGame();
                GameRun.FramesUntil(() => online.server.requests.Contains("game/newarchive/saveArchive"));
                // Dropping every session makes the next request fail, and clearing the log
                // isolates what follows.
                online.server.sessions.Clear();
                online.server.requests.Clear();

                GameManager.archive.AddGold(5);
                GameManager.SaveGame();
                GameRun.FramesUntil(() => online.server.requests.Contains("game/login/relogin"));
                PlayerLoop.Frames(10);
                // A second save after the relogin must go through with the new session.
                GameManager.SaveGame();
                GameRun.FramesUntil(() => online.server.requests.Count == 3);
                PlayerLoop.Frames(3);

                // The exact log shows one failed save, one relogin and one successful save, with
                // no repeated relogin.
                Assert.Equal(new[] { "game/newarchive/saveArchive", "game/login/relogin", "game/newarchive/saveArchive" }, online.server.requests);
                Assert.Equal(GameManager.archive.gold, ServerGold(online));
                // The client now uses the session the server issued at the relogin.
                Assert.Equal(online.server.accounts["alice"].session, WWWWraper.sessionId);
                Assert.True(WWWNetwork.isLogin);
            }
        }

        [Fact]
        public void SaveSlotIsCreatedForDiamondsAndLoaded()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                // The 3000 diamonds pay for the new slot.
                GameManager.archive.AddDiamond(3000);
                long diamonds = GameManager.archive.GetDiamond();
                GameRun.Click("ArchiveBtt");
                GameRun.FramesUntil(() => GameObject.Find("ArchiveRecord2NewBtt") != null);
                Assert.Equal("Hero", Online.Find<UISubArchiveRecord>("ArchiveRecord1").aliasLabel.text);
                GameRun.Click("ArchiveRecord2NewBtt");
                Online.Type("ArchiveAliasInput", "Second");
                GameRun.Click("ArchiveNewOkBtt");
                // Creating the slot switches the account's active alias to the new one.
                GameRun.FramesUntil(() => online.server.accounts["alice"].alias == "Second");

                Assert.Equal("Second", WWWNetwork.alias);
                Assert.Equal(diamonds - 3000, GameManager.archive.GetDiamond());
                // The server lists both slots in the order they were created.
                Assert.Equal(new[] { "Hero", "Second" }, online.server.accounts["alice"].slots.Select(s => s.alias));
                GameRun.FramesUntil(() => Application.loadedLevelName == "main" && GameObject.Find("ArchiveBtt") != null);
                GameRun.Click("ArchiveBtt");
                GameRun.FramesUntil(() => GameObject.Find("ArchiveRecord1LoadBtt") != null);
                // Loading the first slot switches the alias back on the server and on the client.
                GameRun.Click("ArchiveRecord1LoadBtt");
                GameRun.FramesUntil(() => online.server.accounts["alice"].alias == "Hero" && WWWNetwork.alias == "Hero");

                Assert.Equal("Hero", LoginTools.GetLoginedUser("alice").alias);
                // The 3000 diamonds spent on the slot stay spent after loading the first slot.
                Assert.Equal(diamonds - 3000, GameManager.archive.GetDiamond());
                Assert.Empty(PlayerLoop.exceptions);
            }
        }
    }
}
