// Stand-in for the game's HTTP server: an HttpListener on 127.0.0.1 that keeps what the game sends in memory and answers in the reply shape WWWWraper reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Request
    {
        public string path;
        public NameValueCollection form;
        public string session;
        public Account account;

        public string this[string name]
        {
            get { return form[name]; }
        }
    }

    public partial class Server
    {
        public const int defaultPort = 8765;

        // settings
        public string key = "Qd7r2Wm5";
        public string serverName = "local";
        public string version = "1.0";
        public int minIntVersion;
        public int startScore = 1000;
        public DateTime maintainBegin;
        public DateTime maintainEnd;
        public string pinnedNotice;
        public string promotion;
        public readonly HashSet<string> bannedUsers = new HashSet<string>();
        public readonly HashSet<string> bannedDevices = new HashSet<string>();

        // what it was sent
        public readonly List<string> requests = new List<string>();
        public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        public readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();

        public readonly string url;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Request, JsonObject>> open = new Dictionary<string, Func<Request, JsonObject>>();
        private readonly Dictionary<string, Func<Request, JsonObject>> secured = new Dictionary<string, Func<Request, JsonObject>>();
        private readonly object gate = new object();

        public Server(int port)
        {
            url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            AccountRoutes();
            ArchiveRoutes();
            ArenaRoutes();
            GateRoutes();
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    ctx.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            Request r = new Request();
            r.path = ctx.Request.Url.AbsolutePath.Trim('/');
            if (r.path.StartsWith("miniGate/"))
            {
                r.path = r.path.Substring("miniGate/".Length);
            }
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            {
                r.form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            r.form.Add(HttpUtility.ParseQueryString(ctx.Request.Url.Query));
            Cookie cookie = ctx.Request.Cookies["JSESSIONID"];
            r.session = cookie != null ? cookie.Value : null;
            JsonObject reply;
            lock (gate)
            {
                requests.Add(r.path);
                reply = Handle(r);
            }
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            reply["nowTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            reply["nowTimeStr"] = Iso(DateTime.Now);
            byte[] body = Encoding.UTF8.GetBytes(reply.ToJsonString());
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        private JsonObject Handle(Request r)
        {
            Func<Request, JsonObject> handler;
            if (open.TryGetValue(r.path, out handler))
            {
                return handler(r);
            }
            if (!secured.TryGetValue(r.path, out handler))
            {
                return null;
            }
            Account a;
            if (r.session == null || !sessions.TryGetValue(r.session, out a))
            {
                JsonObject lost = Fail(0, "not logged in");
                lost["login"] = false;
                return lost;
            }
            if (a.session != r.session)
            {
                return Fail(9, "logged in elsewhere");
            }
            r.account = a;
            return handler(r);
        }

        public static JsonObject Ok()
        {
            return new JsonObject { ["status"] = true, ["msg"] = "ok" };
        }

        public static JsonObject Ok(JsonNode data)
        {
            JsonObject reply = Ok();
            reply["data"] = data;
            return reply;
        }

        public static JsonObject Fail(int code, string msg)
        {
            return new JsonObject { ["status"] = false, ["errorCode"] = code, ["msg"] = msg };
        }

        // data sent as text encoded with a one-off key, itself encoded with the shared key (the skey)
        private JsonObject Secret(JsonNode data)
        {
            string oneOff = Guid.NewGuid().ToString("N").Substring(0, 8);
            JsonObject reply = Ok();
            reply["skey"] = Des.Encode(oneOff, key);
            reply["data"] = Des.Encode(data.ToJsonString(), oneOff);
            return reply;
        }

        public static string Iso(DateTime time)
        {
            return time.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        private static JsonObject Parse(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonNode.Parse(json) as JsonObject;
        }
    }
}
