// The start (not game code): what the engine does for the game. Start builds the persistent objects of the
// first scene and loads "Home"; Run does commands (Commands.cs) and returns what they printed.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>Starts the game on a persistent data folder, as a launch of the app does: the scene
    /// builders are registered, the first scene's objects are built, and "Home" is loaded. No frame
    /// runs yet.</summary>
    public static void Start(string dataDir, string serverUrl)
    {
        EngineHost.GameAssembly = typeof(HUD).Assembly;
        EngineHost.SetDataPath(dataDir);
        Scenes.Register();
        Scenes.BuildPersistent(serverUrl);
        SceneManager.LoadScene("Home");
    }

    /// <summary>What the engine does when the app quits: the player preferences are written.</summary>
    public static void Quit()
    {
        PlayerPrefs.Save();
    }

    /// <summary>Runs commands, one a line, and returns what they printed.</summary>
    public static string Run(string commands)
    {
        TextWriter previous = EngineHost.Output;
        StringWriter output = new StringWriter();
        EngineHost.Output = output;
        try
        {
            foreach (string line in commands.Replace("\r", "").Split('\n'))
            {
                Commands.Execute(line);
            }
        }
        finally
        {
            EngineHost.Output = previous;
        }
        return output.ToString();
    }
}
