// Stand-in for the server's cloud save (game/newarchive/*): the shared archive and one save slot per alias, as the game sent them.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
    // a save slot (sub archive) and its arena entry
    public class Slot
    {
        public string id;
        public string alias;
        public Account owner;
        public JsonObject data;
        public bool inArena;
        public string icon;
        public string heros;
        public int score;
        public int wins;
        public int draws;
        public int loses;
        public int newDefends;
    }

    public partial class Server
    {
        private int slotCount;

        private void ArchiveRoutes()
        {
            secured["game/newarchive/saveArchive"] = SaveArchive;
            secured["game/newarchive/createSub"] = CreateSub;
            secured["game/newarchive/loadSub"] = LoadSub;
            secured["game/newarchive/getSubList"] = GetSubList;
        }

        private JsonObject SaveArchive(Request r)
        {
            Account a = r.account;
            Slot slot = a.Slot(r["alias"]);
            JsonObject share = Parse(r["shareData"]);
            JsonObject sub = Parse(r["subData"]);
            if (share == null || sub == null || string.IsNullOrEmpty(r["alias"]))
            {
                return Fail(2, "no archive");
            }
            if (slot == null && AliasTaken(r["alias"]))
            {
                return Fail(4, "alias taken");
            }
            a.share = share;
            if (slot == null)
            {
                slot = AddSlot(a, r["alias"], sub);
            }
            slot.data = sub;
            slot.data["alias"] = slot.alias;
            a.alias = slot.alias;
            if (r["exit"] == "True" || r["exit"] == "true")
            {
                sessions.Remove(a.session);
            }
            return Ok();
        }

        private JsonObject CreateSub(Request r)
        {
            if (AliasTaken(r["alias"]))
            {
                return Fail(4, "alias taken");
            }
            AddSlot(r.account, r["alias"], Parse(Des.Decode(r["data"], key)));
            return Ok();
        }

        private JsonObject LoadSub(Request r)
        {
            Slot slot = r.account.Slot(r["alias"]);
            if (slot == null)
            {
                return Fail(2, "no such archive");
            }
            r.account.alias = slot.alias;
            return Ok(Des.Encode(slot.data.ToJsonString(), key));
        }

        private JsonObject GetSubList(Request r)
        {
            JsonArray list = new JsonArray();
            foreach (Slot s in r.account.slots)
            {
                JsonNode runTime = s.data["runTime"];
                list.Add(new JsonObject { ["subId"] = s.id, ["alias"] = s.alias, ["runTime"] = runTime != null ? (int)runTime : 0, ["icon"] = s.icon });
            }
            return Ok(new JsonObject { ["list"] = list });
        }

        private Slot AddSlot(Account a, string alias, JsonObject data)
        {
            Slot slot = new Slot { id = (++slotCount).ToString(), alias = alias, owner = a, data = data ?? new JsonObject(), score = startScore };
            slot.data["alias"] = alias;
            a.slots.Add(slot);
            return slot;
        }

        private bool AliasTaken(string alias)
        {
            foreach (Account a in accounts.Values)
            {
                if (a.Slot(alias) != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
