// The start's program (not game code): `dotnet run --project example -- --data DIR [--server URL]`, then
// commands on standard input, one a line; it ends with its input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "game-data";
        string server = Game.DefaultServer;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--server": server = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("usage: example --data DIR [--server URL]");
                    return 2;
            }
        }
        Game.Start(data, server);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            Game.Execute(line);
            Console.Out.Flush();
        }
        Game.Quit();
        return 0;
    }
}
