// Stand-in for the server's accounts (game/login/*): register, guest register, log in, relogin, guest to account, the login check and cheat reports.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Account
    {
        public string userName;
        public string password;
        public string alias;
        public string session;
        public bool guest;
        public bool cheat;
        public JsonObject share;
        public readonly List<Slot> slots = new List<Slot>();

        public Slot Slot(string alias)
        {
            return slots.Find(s => s.alias == alias);
        }

        public Slot current
        {
            get { return Slot(alias); }
        }
    }

    public partial class Server
    {
        private void AccountRoutes()
        {
            open["game/login/register"] = Register;
            open["game/login/guestRegister"] = GuestRegister;
            open["game/login/login"] = Login;
            open["game/login/relogin"] = Relogin;
            open["game/login/guestChangeToOfficial"] = GuestChangeToOfficial;
            open["game/login/cheat"] = Cheat;
            secured["game/login/checkLogin"] = r => Ok();
        }

        private JsonObject Register(Request r)
        {
            JsonObject refused = Refuse(r);
            if (refused != null)
            {
                return refused;
            }
            if (string.IsNullOrEmpty(r["username"]) || accounts.ContainsKey(r["username"]))
            {
                return Fail(3, "id taken");
            }
            if (string.IsNullOrEmpty(r["alias"]) || AliasTaken(r["alias"]))
            {
                return Fail(4, "alias taken");
            }
            Account a = NewAccount(r["username"], r["password"], r["alias"], r);
            JsonObject reply = LoggedIn(a);
            reply["alias"] = a.alias;
            return reply;
        }

        private JsonObject GuestRegister(Request r)
        {
            JsonObject refused = Refuse(r);
            if (refused != null)
            {
                return refused;
            }
            if (string.IsNullOrEmpty(r["alias"]) || AliasTaken(r["alias"]))
            {
                return Fail(4, "alias taken");
            }
            Account a = NewAccount("guest" + Guid.NewGuid().ToString("N").Substring(0, 10), Guid.NewGuid().ToString("N").Substring(0, 8), r["alias"], r);
            a.guest = true;
            JsonObject reply = LoggedIn(a);
            reply["data"] = new JsonObject { ["userName"] = a.userName, ["password"] = a.password, ["alias"] = a.alias };
            return reply;
        }

        private JsonObject Login(Request r)
        {
            Account a;
            JsonObject refused = Check(r, out a);
            if (refused != null)
            {
                return refused;
            }
            JsonObject reply = LoggedIn(a);
            reply["alias"] = a.alias;
            reply["rewardDiamond"] = 0;
            reply["evbetoDisabled"] = false;
            if (a.share != null && a.current != null)
            {
                reply["shareArchive"] = Des.Encode(a.share.ToJsonString(), key);
                reply["subArchive"] = Des.Encode(a.current.data.ToJsonString(), key);
            }
            return reply;
        }

        private JsonObject Relogin(Request r)
        {
            Account a;
            JsonObject refused = Check(r, out a);
            if (refused != null)
            {
                return refused;
            }
            if (a.Slot(r["alias"]) != null)
            {
                a.alias = r["alias"];
            }
            return LoggedIn(a);
        }

        private JsonObject GuestChangeToOfficial(Request r)
        {
            Account a;
            JsonObject refused = Refuse(r);
            if (refused != null)
            {
                return refused;
            }
            if (!accounts.TryGetValue(r["oldUsername"] ?? string.Empty, out a) || !a.guest || a.password != r["oldPassword"])
            {
                return Fail(2, "no such guest");
            }
            if (string.IsNullOrEmpty(r["newUsername"]) || accounts.ContainsKey(r["newUsername"]))
            {
                return Fail(3, "id taken");
            }
            accounts.Remove(a.userName);
            a.userName = r["newUsername"];
            a.password = r["newPassword"];
            a.guest = false;
            accounts[a.userName] = a;
            JsonObject reply = LoggedIn(a);
            reply["alias"] = a.alias;
            reply["evbetoDisabled"] = false;
            return reply;
        }

        private JsonObject Cheat(Request r)
        {
            Account a;
            if (r["username"] == null || !accounts.TryGetValue(r["username"], out a))
            {
                return Fail(2, "no user");
            }
            a.cheat = true;
            return Ok();
        }

        // the version and device gates every login form passes
        private JsonObject Refuse(Request r)
        {
            int v;
            if (r["intVersion"] != null && (!int.TryParse(r["intVersion"], out v) || v < minIntVersion))
            {
                return Fail(5, "old version");
            }
            if (r["deviceId"] != null && bannedDevices.Contains(r["deviceId"]))
            {
                return Fail(7, "device banned");
            }
            return null;
        }

        private JsonObject Check(Request r, out Account a)
        {
            accounts.TryGetValue(r["username"] ?? string.Empty, out a);
            if (Refuse(r) != null)
            {
                return Refuse(r);
            }
            if (a == null)
            {
                return Fail(2, "no user");
            }
            if (a.password != r["password"])
            {
                return Fail(1, "wrong password");
            }
            if (bannedUsers.Contains(a.userName))
            {
                return Fail(6, "user banned");
            }
            return null;
        }

        private Account NewAccount(string userName, string password, string alias, Request r)
        {
            Account a = new Account { userName = userName, password = password, alias = alias };
            a.share = Parse(Des.Decode(r["shareArchive"], key));
            AddSlot(a, alias, Parse(Des.Decode(r["subArchive"], key)));
            accounts[userName] = a;
            return a;
        }

        // a new session; the account's earlier one now answers "logged in elsewhere"
        private JsonObject LoggedIn(Account a)
        {
            a.session = Guid.NewGuid().ToString("N");
            sessions[a.session] = a;
            JsonObject reply = Ok();
            reply["sessionId"] = a.session;
            return reply;
        }
    }
}
