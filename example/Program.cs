// The start's program (not game code): `dotnet run --project example -- --data DIR [--server URL]`, then
// commands on standard input, one a line; it ends with its input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "game-data";
        string server = "http://127.0.0.1:8080/";
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            if (args[i] == "--data" && value != null) data = value;
            else if (args[i] == "--server" && value != null) server = value;
            else
            {
                Console.Error.WriteLine("usage: example --data DIR [--server URL]");
                return 2;
            }
        }
        Game.Start(data, server);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            Commands.Execute(line);
            Console.Out.Flush();
        }
        Game.Quit();
        return 0;
    }
}
