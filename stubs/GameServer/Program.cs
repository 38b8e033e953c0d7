// Stand-in for the game server's process: the port from the first argument (default 8765), settings from options, served until stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.defaultPort;
            int first = 0;
            if (args.Length > 0 && int.TryParse(args[0], out port))
            {
                first = 1;
            }
            else
            {
                port = Server.defaultPort;
            }
            Server server = new Server(port);
            server.key = Environment.GetEnvironmentVariable("GAME_SERVER_KEY") ?? server.key;
            for (int i = first; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--key": server.key = value; break;
                    case "--name": server.serverName = value; break;
                    case "--version": server.version = value; break;
                    case "--min-int-version": server.minIntVersion = int.Parse(value); break;
                    case "--notice": server.AddNotice(value); break;
                    case "--pinned-notice": server.pinnedNotice = value; break;
                    case "--promotion": server.promotion = value; break;
                    case "--maintain-minutes": server.maintainBegin = DateTime.Now; server.maintainEnd = DateTime.Now.AddMinutes(double.Parse(value)); break;
                    case "--ban-user": server.bannedUsers.Add(value); break;
                    case "--ban-device": server.bannedDevices.Add(value); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            server.Start();
            Console.WriteLine("game server stand-in on " + server.url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
