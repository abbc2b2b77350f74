// Stand-in for the game's server, not the real one: starts GameServer.Server and runs until killed.
// Option: --port N (default 8080, or env GAME_SERVER_PORT). The content is the data folder beside the binary.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int envPort) ? envPort : 8080;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
            }
            using (Server server = Server.Start(port))
            {
                Console.WriteLine("Game server listening on " + server.Url);
                Console.Out.Flush();
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
