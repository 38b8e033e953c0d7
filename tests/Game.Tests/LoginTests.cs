/*
 * Drives the login scene against a server object held by an Online helper, which each test
 * disposes at the end of its using block. Tests first set the server's state: maintenance times,
 * version, accounts, bans and notices. They then walk the UI through register, login, guest and
 * relaunch steps, and finally read both the screen and the server's records, such as its accounts
 * and the request paths it has received. Waiting for the archive-save path with
 * GameRun.FramesUntil lets the upload that follows entering the game finish before the checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrivel.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void ServerListAreasAndMaintenanceShowAtLogin()
        {
            using (Online online = new Online())
            {
                // Maintenance began five minutes ago and lasts an hour, so the login falls inside
                // the window.
                DateTime begin = DateTime.Now.AddMinutes(-5);
                online.server.maintainBegin = begin;
                online.server.maintainEnd = begin.AddHours(1);
                online.ToLogin();
                online.OpenAccountPanel();
                GameRun.Click("ChooseServerBtt");

                // Single throws unless exactly one area and one server button are active.
                LoginUIAreaBtt area = UnityEngine.Object.FindObjectsOfType<LoginUIAreaBtt>().Single(b => b.gameObject.activeInHierarchy);
                LoginUIServerBtt server = UnityEngine.Object.FindObjectsOfType<LoginUIServerBtt>().Single(b => b.gameObject.activeInHierarchy);
                Online.Click(server.gameObject);
                Assert.Equal("127.0.0.1", area.label.text);
                Assert.Equal(LanguageUtil.GetUIValue("login.server.status.idle"), server.statusLabel.text);
                Assert.Equal("127.0.0.1 - local", Online.Shown("AreaAndServer"));
                Assert.True(server.lightBorder.activeSelf);

                Online.Mode(false, false);
                Online.Type("AliasInput", "Hero");
                GameRun.Click("StartBtt");
                // Times are H:mm with no leading zero on the hour; the end hour wraps with % 24,
                // so a begin of 23:07 gives an end of 0:07.
                string expected = LanguageUtil.GetUIValue("login.server.maintained").Replace("${beginTime}", begin.Hour + ":" + begin.Minute.ToString("00")).Replace("${endTime}", (begin.Hour + 1) % 24 + ":" + begin.Minute.ToString("00"));
                Assert.Equal(expected, Online.Shown("LoginMsg"));
                // No account is created while the server is in maintenance.
                Assert.Empty(online.server.accounts);
            }
        }

        [Fact]
        public void VersionCheckLetsOnlyTheServersVersionIn()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                List<bool> results = new List<bool>();
                // Check reports through a callback, so frames run until each result arrives before
                // the server version changes.
                VersionCheckPanel.instance.Check(results.Add);
                GameRun.FramesUntil(() => results.Count == 1);
                online.server.version = "1.1";
                VersionCheckPanel.instance.Check(results.Add);
                GameRun.FramesUntil(() => results.Count == 2);

                // The first check matches the server's version; after the server moves to 1.1 the
                // second fails and the new-version panel shows.
                Assert.Equal(new[] { true, false }, results);
                Assert.NotNull(GameObject.Find("NewVersionPanel"));
            }
        }

        [Fact]
        public void RegisterEntersTheGameWithTheArchiveSavedOnTheServer()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                online.OpenAccountPanel();
                Online.Register("Hero", "alice", "pw1");
                Online.InGame();
                // Entering the game starts an archive upload, and waiting for its request path
                // lets the server's copy be compared.
                GameRun.FramesUntil(() => online.server.requests.Contains("game/newarchive/saveArchive"));

                GameServer.Account account = online.server.accounts["alice"];
                Assert.Equal("battleIntro", Application.loadedLevelName);
                Assert.Equal("Hero", account.alias);
                // The gold in the account's shared data is read back as long and equals the local
                // archive's gold.
                Assert.Equal(GameManager.archive.gold, (long)account.share["gold"]);
                // The account is also stored on the device under its id, with the alias.
                Assert.Equal("Hero", LoginTools.GetLoginedUser("alice").alias);
                Assert.True(WWWNetwork.isLogin);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void EachLoginErrorShowsItsMessage()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                // alice exists on the server before the panel opens.
                online.Account("alice", "pw1", "Hero");
                online.OpenAccountPanel();

                Online.LogIn("alice", "bad");
                Assert.Equal(LanguageUtil.GetUIValue("login.passwordError"), Online.Shown("LoginMsg"));
                Online.LogIn("bob", "pw1");
                Assert.Equal(LanguageUtil.GetUIValue("login.noUser"), Online.Shown("LoginMsg"));
                online.server.bannedUsers.Add("alice");
                Online.LogIn("alice", "pw1");
                Assert.Equal(LanguageUtil.GetUIValue("login.user.disabled"), Online.Shown("LoginMsg"));
                // alice is still banned as a user here, yet the device message is the one shown.
                online.server.bannedDevices.Add(SystemInfo.deviceUniqueIdentifier);
                Online.LogIn("alice", "pw1");
                Assert.Equal(LanguageUtil.GetUIValue("login.device.disabled"), Online.Shown("LoginMsg"));
                online.server.bannedDevices.Clear();
                // A taken id and then a taken alias each fail with their own message.
                Online.Register("Other", "alice", "pw2");
                Assert.Equal(LanguageUtil.GetUIValue("login.mulId"), Online.Shown("LoginMsg"));
                Online.Register("Hero", "carol", "pw2");
                Assert.Equal(LanguageUtil.GetUIValue("alias.alreadyExists"), Online.Shown("LoginMsg"));
                // A minimum version above the client's stops even a valid register at the
                // new-version frame.
                online.server.minIntVersion = GameInitConfigUtil.config.intVersion + 1;
                Online.Register("Carol", "carol", "pw2");
                Assert.NotNull(GameObject.Find("NewVersionRoot"));
                // None of the failed registers left an account, and the scene never left login.
                Assert.Equal(new[] { "alice" }, online.server.accounts.Keys);
                Assert.Equal("login", Application.loadedLevelName);
            }
        }

        [Fact]
        public void GuestRegistersThenLogsInInTheBackground()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                online.OpenAccountPanel();
                Online.Guest("Hero");
                // The guest's user name is read back from the guest info stored on the device.
                string guest = LoginTools.GetGuestInfo().userName;
                Assert.True(online.server.accounts[guest].guest);

                // After a relaunch the saved guest is shown by alias and can start without the
                // account panel.
                online.Relaunch();
                Assert.Equal("Hero - local", Online.Shown("BDUserLabel"));
                // Requests are cleared so the wait below sees only this run's upload.
                online.server.requests.Clear();
                GameRun.Click("StartGameBtt");
                Online.InGame();
                GameRun.FramesUntil(() => online.server.requests.Contains("game/newarchive/saveArchive"));

                Assert.Equal("battleIntro", Application.loadedLevelName);
                // The session the server gave the guest is the one the client now sends.
                Assert.Equal(online.server.accounts[guest].session, WWWWraper.sessionId);
                Assert.Equal(guest, WWWNetwork.username);
                Assert.Empty(PlayerLoop.exceptions);
            }
        }

        [Fact]
        public void GuestBecomesAnAccountKeepingItsAlias()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                online.OpenAccountPanel();
                Online.Guest("Hero");

                online.Relaunch();
                online.OpenAccountPanel();
                // The alias field is filled from the stored guest.
                Assert.Equal("Hero", Online.Find<UnityEngine.UI.InputField>("AliasInput").text);
                Online.Register("Hero", "dave", "pw1");
                Online.InGame();

                Assert.False(online.server.accounts["dave"].guest);
                // The guest account becomes dave rather than being joined by a second one, and the
                // stored guest info is removed.
                Assert.Single(online.server.accounts);
                Assert.Null(LoginTools.GetGuestInfo());
                Assert.Equal("Hero", LoginTools.GetLoginedUser("dave").alias);
                Assert.Equal("dave", WWWNetwork.username);
            }
        }

        [Fact]
        public void SavedAccountsListFillsTheForm()
        {
            using (Online online = new Online())
            {
                online.ToLogin();
                online.Account("alice", "pw1", "Hero");
                online.Account("bob", "pw2", "Bob");
                online.OpenAccountPanel();
                // Both accounts log in once so each is saved on the device.
                Online.LogIn("alice", "pw1");
                Online.InGame();
                online.Relaunch();
                online.OpenAccountPanel();
                Online.LogIn("bob", "pw2");
                Online.InGame();

                online.Relaunch();
                online.OpenAccountPanel();
                GameRun.Click("IdDropBtt");
                LoginUsedUserRecord[] rows = UnityEngine.Object.FindObjectsOfType<LoginUsedUserRecord>();
                // The id list shows the latest login first: bob, then alice.
                Assert.Equal(new[] { "bob", "alice" }, rows.Select(r => r.userNameValue));
                // Picking alice fills id, password and alias and closes the list.
                Online.Click(rows[1].gameObject);

                Assert.Equal("alice", Online.Find<UnityEngine.UI.InputField>("IdInput").text);
                Assert.Equal("pw1", Online.Find<UnityEngine.UI.InputField>("PasswordInput").text);
                Assert.Equal("Hero", Online.Find<UnityEngine.UI.InputField>("AliasInput").text);
                Assert.Null(GameObject.Find("IdList"));
            }
        }

        [Fact]
        public void LoggedInElsewhereSendsBackToLogin()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                // A second login as alice from outside the client comes before the next archive
                // save, which then brings up the logged-off frame.
                online.Post("game/login/login", new Dictionary<string, string> { ["username"] = "alice", ["password"] = "pw" });
                GameRun.Click("ArchiveBtt");
                GameRun.Click("ArchiveSaveBtt");
                GameRun.FramesUntil(() => GameObject.Find("LoginOffRoot") != null);
                GameRun.Click("LoginOffOK");
                GameRun.FramesUntil(() => Application.loadedLevelName == "login");

                Assert.Equal("login", Application.loadedLevelName);
                // Accepting it returns to login with the flag cleared and no quit requested from
                // the player loop.
                Assert.False(LoginOffFrameManager.loginOnOther);
                Assert.False(PlayerLoop.quitRequested);
            }
        }

        [Fact]
        public void NoticesFromTheServerShowWithTheirBadge()
        {
            using (Online online = new Online())
            {
                // One notice and one pinned notice are set before the main menu is entered.
                online.server.AddNotice("Arena season starts");
                online.server.pinnedNotice = "Welcome";
                online.ToMain("Hero", "alice");
                MainUIMsgBtt msgBtt = UnityEngine.Object.FindObjectOfType<MainUIMsgBtt>();
                // The badge is on before the list opens and off after, with the server manager's
                // new-notice flag cleared.
                Assert.True(msgBtt.tip.activeSelf);
                GameRun.Click("MsgBtt");

                Assert.False(msgBtt.tip.activeSelf);
                Assert.False(ServerManger.instance.hasNewNotice);
                // Active records are ordered top to bottom by y position: the added notice first,
                // then the pinned one.
                string[] shown = UnityEngine.Object.FindObjectsOfType<MainUINoticeRecord>().Where(r => r.gameObject.activeInHierarchy).OrderByDescending(r => r.transform.localPosition.y).Select(r => r.content.text).ToArray();
                Assert.Equal(new[] { "Arena season starts", "Welcome" }, shown);
            }
        }
    }
}
