// Stand-in for the game's servers (host side, not the client's code): one console program that starts
// the stand-in of each server named on the command line as name=port, on 127.0.0.1 only.
// Example: dotnet Servers.dll game=7001   (port 0 picks a free port; the real one is printed)
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers
{
    public interface IStandInServer
    {
        /// <summary>The port it listens on (the real one when 0 was asked).</summary>
        int Port { get; }
        void Stop();
    }

    public static class Program
    {
        /// <summary>
        /// One entry per server: its argument name and how to start it on a port.
        /// </summary>
        public static readonly Dictionary<string, Func<int, IStandInServer>> Starters =
            new Dictionary<string, Func<int, IStandInServer>>(StringComparer.OrdinalIgnoreCase)
        {
            { "game", port => GameServer.Start(port) },
            { "cos", port => CosServer.Start(port) },
            { "dir", port => DirServer.Start(port) },
            { "update", port => UpdateServer.Start(port) },
        };

        public static int Main(string[] args)
        {
            List<IStandInServer> started = new List<IStandInServer>();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                int port;
                Func<int, IStandInServer> start;
                if (eq <= 0 || !int.TryParse(arg.Substring(eq + 1), out port)
                    || !Starters.TryGetValue(arg.Substring(0, eq), out start))
                {
                    Console.Error.WriteLine("usage: Servers name=port ...   (names: " + string.Join(", ", Starters.Keys) + ")");
                    return 2;
                }
                IStandInServer server = start(port);
                started.Add(server);
                Console.WriteLine(arg.Substring(0, eq) + " listening on 127.0.0.1:" + server.Port);
            }
            if (started.Count == 0)
            {
                Console.Error.WriteLine("usage: Servers name=port ...   (names: " + string.Join(", ", Starters.Keys) + ")");
                return 2;
            }
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            foreach (IStandInServer server in started)
            {
                server.Stop();
            }
            return 0;
        }
    }
}
