// Stand-in for the game's server, not the real one: starts GameServer.Server and runs until killed.
// Options: --port N (default 8080, or env GAME_SERVER_PORT), --data DIR (default the data folder beside the binary).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int envPort) ? envPort : 8080;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            using (Server server = Server.Start(port, data))
            {
                Console.WriteLine("Game server listening on " + server.Url);
                Console.Out.Flush();
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
