// Test helper: runs the game the way the start (example/) joins it. Each Launch on a new data folder gets a
// fresh game server stand-in in-process (free port), so no test sees another's players or scores.
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    static Server server;
    static readonly string tempRoot = Path.Combine(Path.GetTempPath(), "rhythm-tests", Environment.ProcessId.ToString());

    static Harness()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            server?.Stop();
            try { Directory.Delete(tempRoot, true); } catch (Exception) { }
        };
    }

    /// <summary>Base URL of the current launch's game server.</summary>
    internal static string ServerUrl => server?.Url;

    /// <summary>Starts the game on a new data folder (a first launch), with a fresh game server. No frame
    /// has run yet.</summary>
    public static Session Launch()
    {
        server?.Stop();
        server = Server.Start(0);
        string dir = Path.Combine(tempRoot, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return new Session(dir);
    }

    /// <summary>A launch past the first start, at Home with the server's content: the first launch finishes
    /// the tutorial before the content update starts and waits for it, then the game is started again on the
    /// same folder.</summary>
    public static Session LaunchHome()
    {
        Session first = Launch();
        first.Run("wait 1", "click arrowRight", "click arrowRight", "wait 0.5", "click tutorialFinishButton", "wait 11");
        first.AssertNoErrors();
        Session home = first.Relaunch();
        home.Run("wait 3");
        return home;
    }
}

public sealed class Session
{
    readonly StringWriter output = new StringWriter();

    public string DataDir { get; }

    /// <summary>Everything printed so far in this launch.</summary>
    public string Output => output.ToString();

    internal Session(string dataDir)
    {
        DataDir = dataDir;
        EngineHost.Reset();
        EngineHost.Output = output;
        Game.Start(dataDir, Harness.ServerUrl);
    }

    /// <summary>Runs commands (one a line; an argument may hold several lines) and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        string printed = Game.Run(string.Join("\n", commands));
        output.Write(printed);
        return printed;
    }

    /// <summary>A new launch on the same data folder (and the same game server), as after quitting the app.</summary>
    public Session Relaunch()
    {
        Game.Quit();
        return new Session(DataDir);
    }

    /// <summary>Fails on a command the start could not do ("error: ...") or an engine error ("Error: ...").</summary>
    public void AssertNoErrors()
    {
        Assert.DoesNotContain("error:", Output);
        Assert.DoesNotContain("Error: ", Output);
    }

    /// <summary>The lines of text that `show obj` prints.</summary>
    public string[] Show(string obj)
    {
        return Run("show " + obj).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
    }
}
