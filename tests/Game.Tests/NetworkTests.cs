/*
 * Checks that a reply body from an HTTP server on this machine reaches the game's network
 * component and is read into the reply's status, message, error code, server time, session and
 * data. Serve starts a one-shot listener and returns its address. The test then launches the game,
 * posts a login form to that address and pumps frames until the callback hands back the reply.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Syrivel.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        // one reply from a listener on this machine, with the body the game's server sends
        private static string Serve(string body)
        {
            // Port 0 lets the OS pick a free loopback port. The probe is stopped at once so the
            // HttpListener can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The listener answers exactly one request on a background task and then stops, so the
            // url can be returned before any request arrives.
            Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
                listener.Stop();
            });
            return url;
        }

        [Fact]
        public void ServerReplyIsReadIntoStatusDataAndErrorCode()
        {
            GameRun.NewDataDir();
            GameRun.Launch();
            GameRun.FramesUntil(() => WWWNetwork.instance != null, 10);
            // The body sets status false and a nonzero error code, so the assertions can tell
            // parsed values from defaults.
            string url = Serve("{\"status\":false,\"msg\":\"no user\",\"errorCode\":2,\"nowTime\":1700000000,\"sessionId\":\"s1\",\"data\":{\"alias\":\"hero\",\"diamond\":5}}");
            WWWWraper reply = null;

            WWWNetwork.instance.Connect(url + "game/login/login", new WWWForm(), wp => reply = wp);
            GameRun.FramesUntil(() => reply != null, 300);

            Assert.NotNull(reply);
            Assert.False(reply.status);
            Assert.Equal(2, reply.errorCode);
            Assert.Equal("no user", reply.msg);
            Assert.Equal(1700000000, reply.nowTime);
            Assert.Equal("s1", WWWWraper.sessionId);
            Assert.Equal("hero", reply.GetData<System.Collections.Generic.Dictionary<string, object>>()["alias"]);
        }
    }
}
