// Stand-in for the game's gate server (miniGate ip/*) and the server's other services: server list and maintenance, notices and promotions, the version, buy records and the receipt check.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class BuyRecord
    {
        public string userName;
        public string amount;
        public string mertype;
        public string buyfrom;
        public string money;
    }

    public partial class Server
    {
        public readonly List<JsonObject> notices = new List<JsonObject>();
        public readonly List<BuyRecord> buys = new List<BuyRecord>();
        public readonly List<string> receipts = new List<string>();

        public void AddNotice(string text)
        {
            notices.Insert(0, new JsonObject { ["id"] = (notices.Count + 1).ToString(), ["serverName"] = serverName, ["createTime"] = Iso(DateTime.Now), ["contentCN"] = text, ["contentEN"] = text });
        }

        private void GateRoutes()
        {
            open["ip/surls"] = ServerList;
            open["ip/getServerMsg"] = ServerMsg;
            open["gameUpdate/get"] = r => Ok(new JsonObject { ["first"] = int.Parse(version.Split('.')[0]), ["second"] = int.Parse(version.Split('.')[1]) });
            secured["game/buyrecord/save"] = SaveBuyRecord;
            secured["game/verify/check"] = CheckReceipt;
        }

        // this server is the one area and the one server of the list
        private JsonObject ServerList(Request r)
        {
            JsonObject server = new JsonObject
            {
                ["address"] = url, ["serverName"] = serverName, ["cnAlias"] = serverName, ["enAlias"] = serverName, ["areaNum"] = 1, ["status"] = sessions.Count > 0 ? 1 : 0
            };
            JsonObject area = new JsonObject { ["num"] = 1, ["cnAlias"] = "127.0.0.1", ["enAlias"] = "127.0.0.1" };
            return Secret(new JsonObject
            {
                ["maintained"] = DateTime.Now >= maintainBegin && DateTime.Now < maintainEnd,
                ["maintainBeginTime"] = Iso(maintainBegin), ["maintainEndTime"] = Iso(maintainEnd),
                ["bestServerName"] = serverName, ["nowTime"] = Iso(DateTime.Now),
                ["servers"] = new JsonArray(server), ["areas"] = new JsonArray(area)
            });
        }

        private JsonObject ServerMsg(Request r)
        {
            if (r["serverName"] != serverName)
            {
                return Fail(2, "no such server");
            }
            JsonObject info = new JsonObject
            {
                ["serverName"] = serverName, ["cnNotice"] = pinnedNotice, ["enNotice"] = pinnedNotice, ["promotion"] = promotion != null, ["rewards"] = promotion
            };
            JsonArray list = new JsonArray();
            foreach (JsonObject n in notices)
            {
                list.Add(n.DeepClone());
            }
            return Secret(new JsonObject { ["nowTime"] = Iso(DateTime.Now), ["serverInfo"] = info, ["notices"] = list });
        }

        private JsonObject SaveBuyRecord(Request r)
        {
            buys.Add(new BuyRecord { userName = r.account.userName, amount = r["amount"], mertype = r["mertype"], buyfrom = r["buyfrom"], money = r["money"] });
            return Ok();
        }

        // no store to ask: every receipt is refused (code other than 0)
        private JsonObject CheckReceipt(Request r)
        {
            receipts.Add(r["receipt"]);
            JsonObject reply = Ok();
            reply["code"] = 1;
            reply["msg"] = "receipt refused";
            return reply;
        }
    }
}
