// Stand-in for the server's arena (game/newevbeto/*, game/vedio/*): entries and lineups, matches, battle records with their replays, the board and the score rule.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Battle
    {
        public string vedioId;
        public Slot challenger;
        public Slot defender;
        public float result;
        public string msg;
        public DateTime time;
    }

    public partial class Server
    {
        public readonly List<Battle> battles = new List<Battle>();
        public readonly Dictionary<string, JsonObject> replays = new Dictionary<string, JsonObject>();

        private void ArenaRoutes()
        {
            secured["game/newevbeto/get"] = GetEntry;
            secured["game/newevbeto/save"] = SaveEntry;
            secured["game/newevbeto/match"] = Match;
            secured["game/newevbeto/getBattleList"] = GetBattleList;
            secured["game/newevbeto/getBoardList"] = r => Ok(new JsonObject { ["list"] = new JsonArray(Board().Take(50).Select(s => (JsonNode)Entry(s)).ToArray()) });
            secured["game/newevbeto/getHeros"] = r => Ok(new JsonObject { ["heros"] = Lineup(Arena().FirstOrDefault(s => s.id == r["subArchiveId"])) });
            secured["game/newevbeto/newDefend"] = NewDefend;
            secured["game/vedio/newsave"] = SaveReplay;
            secured["game/vedio/newread"] = r => replays.ContainsKey(r["id"] ?? string.Empty) ? Ok(replays[r["id"]].DeepClone()) : Fail(2, "no such replay");
        }

        // the arena's rating rule; the game shows the same change (GlobalUtil.calBattleWinScore): w is 1 for a win, 0.5 a draw, 0 a loss
        public static int ScoreChange(int own, int other, float w)
        {
            int baseNum = own < 800 ? 300 : own > 2000 ? 30 : (int)(-0.225f * own + 480);
            float p = 1 / (1 + (float)Math.Pow(10, -(own - other) / 400f));
            return (int)(baseNum * (w - p));
        }

        private JsonObject GetEntry(Request r)
        {
            Slot me = r.account.current;
            if (me == null)
            {
                return Fail(2, "no archive");
            }
            me.inArena = true;
            return Ok(Entry(me));
        }

        private JsonObject SaveEntry(Request r)
        {
            Slot me = r.account.current;
            if (me == null)
            {
                return Fail(2, "no archive");
            }
            me.heros = string.IsNullOrEmpty(r["heroNames"]) ? null : r["heroNames"];
            me.icon = r["icon"];
            return Ok();
        }

        private JsonObject Match(Request r)
        {
            Slot me = r.account.current;
            string target = r["targetId"] ?? r["subArchiveId"];
            IEnumerable<Slot> found = target != null
                ? Arena().Where(s => s.id == target && s != me)
                : Arena().Where(s => s != me && s.heros != null).OrderBy(s => Math.Abs(s.score - me.score)).Take(3);
            JsonArray list = new JsonArray();
            foreach (Slot s in found)
            {
                list.Add(new JsonObject { ["subArchiveId"] = s.id, ["chaName"] = s.alias, ["evbeto"] = Entry(s), ["heros"] = Lineup(s) });
            }
            return Ok(new JsonObject { ["list"] = list });
        }

        private JsonObject GetBattleList(Request r)
        {
            Slot me = r.account.current;
            me.newDefends = 0;
            JsonArray attacks = new JsonArray(battles.Where(b => b.challenger == me).Select(b => (JsonNode)Record(b, me)).ToArray());
            JsonArray defends = new JsonArray(battles.Where(b => b.defender == me).Select(b => (JsonNode)Record(b, me)).ToArray());
            return Ok(new JsonObject { ["attackList"] = attacks, ["defendList"] = defends, ["subArchiveId"] = me.id });
        }

        private JsonObject NewDefend(Request r)
        {
            JsonObject reply = Ok();
            reply["count"] = r.account.current != null ? r.account.current.newDefends : 0;
            return reply;
        }

        // a fight's replay: kept, recorded for both sides, and the scores moved by the rule
        private JsonObject SaveReplay(Request r)
        {
            JsonObject data = Parse(r["data"]);
            Slot challenger = Arena().FirstOrDefault(s => s.id == (string)data["challengerId"] && s.owner == r.account);
            Slot defender = Arena().FirstOrDefault(s => s.id == (string)data["defenderId"]);
            if (challenger == null || defender == null)
            {
                return Fail(2, "no such entries");
            }
            Battle b = new Battle { vedioId = (replays.Count + 1).ToString(), challenger = challenger, defender = defender, result = (float)data["result"], msg = (string)data["msg"], time = DateTime.Now };
            data["id"] = b.vedioId;
            replays[b.vedioId] = data;
            battles.Add(b);
            int c = challenger.score;
            int d = defender.score;
            challenger.score += ScoreChange(c, d, b.result);
            defender.score += ScoreChange(d, c, 1 - b.result);
            Count(challenger, b.result);
            Count(defender, 1 - b.result);
            defender.newDefends++;
            return Ok();
        }

        private static void Count(Slot s, float w)
        {
            if (w == 1f)
            {
                s.wins++;
            }
            else if (w == 0f)
            {
                s.loses++;
            }
            else
            {
                s.draws++;
            }
        }

        private IEnumerable<Slot> Arena()
        {
            return accounts.Values.SelectMany(a => a.slots).Where(s => s.inArena);
        }

        private List<Slot> Board()
        {
            return Arena().OrderByDescending(s => s.score).ToList();
        }

        private JsonObject Entry(Slot s)
        {
            return new JsonObject
            {
                ["icon"] = s.icon, ["heros"] = s.heros, ["subArchiveId"] = s.id, ["chaName"] = s.alias, ["locked"] = false,
                ["score"] = s.score, ["ranking"] = Board().IndexOf(s) + 1, ["wins"] = s.wins, ["draws"] = s.draws, ["loses"] = s.loses
            };
        }

        // the entry's lineup, as the heroes stand in its save slot
        private static JsonArray Lineup(Slot s)
        {
            JsonArray list = new JsonArray();
            JsonArray heros = s != null ? s.data["heros"] as JsonArray : null;
            if (heros == null || s.heros == null)
            {
                return list;
            }
            foreach (string name in s.heros.Split(','))
            {
                JsonNode h = heros.FirstOrDefault(x => x != null && (string)x["heroName"] == name);
                if (h != null)
                {
                    list.Add(h.DeepClone());
                }
            }
            return list;
        }

        // a battle as one side sees it; a defence can be revenged once, until the defender has challenged back
        private JsonObject Record(Battle b, Slot me)
        {
            Slot other = b.challenger == me ? b.defender : b.challenger;
            bool revenged = b.defender == me && battles.Skip(battles.IndexOf(b) + 1).Any(x => x.challenger == me && x.defender == b.challenger);
            TimeSpan ago = DateTime.Now - b.time;
            return new JsonObject
            {
                ["vedioId"] = b.vedioId, ["challengerId"] = b.challenger.id, ["defenderId"] = b.defender.id,
                ["challengerName"] = b.challenger.alias, ["defenderName"] = b.defender.alias,
                ["icon"] = other.icon, ["chaName"] = other.alias, ["locked"] = revenged, ["score"] = other.score, ["ranking"] = Board().IndexOf(other) + 1,
                ["result"] = b.result, ["msg"] = b.msg, ["hasVedio"] = true,
                ["day"] = ago.Days, ["hour"] = ago.Hours, ["minute"] = ago.Minutes, ["second"] = ago.Seconds
            };
        }
    }
}
