/*
 * Drives the game as a player would, against a local game server, for tests that need the network.
 * Creating an Online starts the server on a free loopback port and points the game's server and
 * mini-gate settings at it. Disposing it stops the server and puts the old settings back, so it
 * belongs in a using block. Most helpers click and type in the running game's UI and pump frames
 * until a scene or panel appears. Post instead talks to the server directly, as another device
 * would, and Account and Rival use it to set up other players.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The game server stand-in on a free loopback port with the game's settings pointed at it, and the player's hands at the login screen.
    public sealed class Online : IDisposable
    {
        public readonly Server server;
        private readonly string oldUrl;
        private readonly string oldGate;

        public Online()
        {
            // Port 0 asks the OS for a free port, and stopping the probe releases it for the
            // server to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new Server(port);
            server.Start();
            // The current URLs are kept so Dispose can restore them, because the config is static
            // and outlives this object.
            oldUrl = GameInitConfigUtil.config.debugServerUrl;
            oldGate = GameInitConfigUtil.config.miniGateUrl;
            GameInitConfigUtil.config.debugServerUrl = server.url;
            GameInitConfigUtil.config.miniGateUrl = server.url + "miniGate/";
        }

        public void Dispose()
        {
            server.Stop();
            GameInitConfigUtil.config.debugServerUrl = oldUrl;
            GameInitConfigUtil.config.miniGateUrl = oldGate;
        }

        // a new device at the login screen
        public string ToLogin()
        {
            string device = GameRun.NewDataDir();
            Launch();
            return device;
        }

        // the player quits and starts the game again, on the device whose data folder is given (the same one if null)
        public void Relaunch(string device = null)
        {
            PlayerLoop.Quit();
            if (device != null)
            {
                // Pointing GAME_DATA_DIR at a folder returned by ToLogin makes the next launch run
                // as that device.
                Environment.SetEnvironmentVariable("GAME_DATA_DIR", device);
            }
            Launch();
        }

        private static void Launch()
        {
            GameRun.Launch();
            // Waits up to 120 frames for the login panel to be active and for more than 1.5
            // seconds of game time to pass.
            GameRun.FramesUntil(() => GameObject.Find("SimplePanel") != null && Time.time > 1.5f, 120);
        }

        // the account panel, as the bind-account button opens it
        public void OpenAccountPanel()
        {
            GameRun.Click("BDUserBtt");
            // A confirmation may appear before the panel opens; it is dismissed only when it is
            // active.
            if (GameObject.Find("ComfirmOK") != null)
            {
                GameRun.Click("ComfirmOK");
            }
        }

        /// <summary>
        /// Clicks only the toggles whose state differs, so a second call leaves them unchanged.
        /// Register uses (true, false), Guest (false, false) and LogIn (false, true).
        /// </summary>
        public static void Mode(bool register, bool haveId)
        {
            if (Find<Toggle>("RegisterToggle").isOn != register)
            {
                GameRun.Click("RegisterToggle");
            }
            if (Find<Toggle>("HaveIDToggle").isOn != haveId)
            {
                GameRun.Click("HaveIDToggle");
            }
        }

        public static void Register(string alias, string id, string password)
        {
            Mode(true, false);
            Type("AliasInput", alias);
            Type("IdInput", id);
            Type("PasswordInput", password);
            // The same password fills both fields so the confirmation matches.
            Type("ConfirmPasswordInput", password);
            GameRun.Click("StartBtt");
            GameRun.Click("ClaimOK");
            PlayerLoop.Frames(10);
        }

        // a guest, as the account panel registers one from an alias alone
        public static void Guest(string alias)
        {
            Mode(false, false);
            Type("AliasInput", alias);
            GameRun.Click("StartBtt");
            GameRun.Click("ClaimOK");
            InGame();
        }

        public static void LogIn(string id, string password)
        {
            Mode(false, true);
            Type("IdInput", id);
            Type("PasswordInput", password);
            GameRun.Click("StartBtt");
            PlayerLoop.Frames(10);
        }

        public static void InGame()
        {
            // Either scene counts as being in game. It waits up to 300 frames, then five more so
            // the scene can start.
            GameRun.FramesUntil(() => Application.loadedLevelName == "battleIntro" || Application.loadedLevelName == "main", 300);
            PlayerLoop.Frames(5);
        }

        // a new device, registered as that player, taken past the tutorials to the main menu
        public void ToMain(string alias, string userName)
        {
            ToLogin();
            OpenAccountPanel();
            Register(alias, userName, "pw");
            InGame();
            // Marking both guides done before TurnToMainMenu is what takes the player past the
            // tutorials.
            GameManager.archive.otherData.finishGuid = true;
            GameManager.archive.otherData.finishUIGuid = true;
            GameManager.instance.TurnToMainMenu();
            InMain();
        }

        // back in the main menu, once its curtain has lifted
        public static void InMain()
        {
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");
            PlayerLoop.Frames(90);
        }

        // an account registered from another device, with the archive of a new game
        public void Account(string userName, string password, string alias)
        {
            // A fresh archive is split into share and sub parts, and both go encoded in the
            // register form.
            GameArchiveEntity archive = GlobalInitArchiveManager.instance.initArchive.CreateArchive();
            ShareArchiveEntity share = new ShareArchiveEntity();
            SubArchiveEntity sub = new SubArchiveEntity();
            ArchiveUtil.ChangeOldToNew(archive, ref share, ref sub);
            Post("game/login/register", new Dictionary<string, string> { ["username"] = userName, ["password"] = password, ["alias"] = alias, ["shareArchive"] = share.ToEncodeStr(), ["subArchive"] = sub.ToEncodeStr() });
        }

        // another player in the arena with that lineup; returns their session
        public string Rival(string userName, string alias, string heroNames)
        {
            Account(userName, "pw", alias);
            // The login reply's JSON carries the session id, which then goes as a cookie with both
            // arena calls.
            string session = (string)Post("game/login/login", new Dictionary<string, string> { ["username"] = userName, ["password"] = "pw" })["sessionId"];
            Post("game/newevbeto/get", new Dictionary<string, string>(), session);
            Post("game/newevbeto/save", new Dictionary<string, string> { ["heroNames"] = heroNames, ["icon"] = "icon2" }, session);
            return session;
        }

        // what another device sends the server
        public JsonObject Post(string path, Dictionary<string, string> form, string session = null)
        {
            using (HttpClient client = new HttpClient())
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, server.url + path);
                request.Content = new FormUrlEncodedContent(form);
                if (session != null)
                {
                    // The session travels as a JSESSIONID cookie.
                    request.Headers.Add("Cookie", "JSESSIONID=" + session);
                }
                // Blocks on Result. The body must parse to a JSON object, or the cast throws.
                HttpResponseMessage reply = client.SendAsync(request).Result;
                return (JsonObject)JsonNode.Parse(reply.Content.ReadAsStringAsync().Result);
            }
        }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            // GameObject.Find returns only active objects, so a hidden control fails here with its
            // name in the message.
            Assert.True(go != null, "no active " + name);
            return go.GetComponent<T>();
        }

        public static void Click(GameObject go)
        {
            Program.Click(go);
        }

        public static void Type(string name, string text)
        {
            InputField field = Find<InputField>(name);
            field.text = text;
            // Setting text does not fire onEndEdit, so invoking it runs the game's handlers as if
            // the player had finished typing.
            field.onEndEdit.Invoke(text);
        }

        public static string Shown(string name)
        {
            return Find<Text>(name).text;
        }
    }
}
