// Part of the stand-in for the Unity engine: EngineHost (what a host program uses to run the game: scenes,
// frames, touches, output) and the engine services Time, Screen, Application and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine. Each Step is one frame of 1/60 s: web requests, time, touches,
    /// Start, the 2D trigger test, Update, Invoke, coroutines, LateUpdate, then Destroy and LoadScene.</summary>
    public static class EngineHost
    {
        /// <summary>Destroys every object, drops invokes, coroutines, requests and touches, and starts time, frames
        /// and PlayerPrefs over; scene builders, GameAssembly, the data path and Output are kept.</summary>
        public static void Reset() => Engine.Reset();

        /// <summary>Sets Application.persistentDataPath (created if missing) and loads PlayerPrefs from
        /// &lt;dir&gt;/playerprefs.json.</summary>
        public static void SetDataPath(string dir)
        {
            Directory.CreateDirectory(dir);
            Engine.dataPath = Path.GetFullPath(dir);
            PlayerPrefs.Load();
        }

        /// <summary>The builder that SceneManager.LoadScene(name) runs (after destroying the old scene).</summary>
        public static void RegisterScene(string name, Action build) => Engine.RegisterScene(name, build);

        /// <summary>The game's own assembly: its components get their null public fields of engine and
        /// plug-in types filled on AddComponent, and Instantiate copies only their serialized fields.</summary>
        public static Assembly GameAssembly { set { Engine.gameAssembly = value; } }

        /// <summary>Runs one frame (1/60 s of unscaled time).</summary>
        public static void Step() => Engine.Step();

        /// <summary>Runs the frames of that much unscaled time (seconds * 60, rounded).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++) Engine.Step();
        }

        /// <summary>Touches that Input shows during the next Step only (none afterwards).</summary>
        public static void SetTouches(params Touch[] touches) => Engine.pendingTouches = touches != null ? (Touch[])touches.Clone() : new Touch[0];

        /// <summary>Where Debug.Log* and Application.OpenURL write their lines (Console.Out by default).</summary>
        public static TextWriter Output { get { return Engine.output; } set { Engine.output = value; } }

        /// <summary>Every live object, depth first (children in sibling order), roots in creation order.</summary>
        public static IEnumerable<GameObject> AllGameObjects() => Engine.AllGameObjects();
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static int frameCount => Engine.frameCount;
        /// <summary>Scales game time (deltaTime, Invoke, fixed steps); 0 pauses it.</summary>
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0f, value); } }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>The app; OpenURL prints "OpenURL &lt;url&gt;" to EngineHost.Output.</summary>
    public static class Application
    {
        /// <summary>The data folder set by EngineHost.SetDataPath (a temp folder until then).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (Engine.dataPath == null) Engine.dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                Directory.CreateDirectory(Engine.dataPath);
                return Engine.dataPath;
            }
        }
        public static void OpenURL(string url) => Engine.Write("OpenURL " + url);
    }

    /// <summary>Lines to EngineHost.Output: Log(x) writes x; errors start "Error: ".</summary>
    public static class Debug
    {
        static string Text(object m) => m == null ? "Null" : m is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m.ToString();

        public static void Log(object message) => Engine.Write(Text(message));
        public static void LogError(object message) => Engine.Write("Error: " + Text(message));
        public static void LogException(Exception exception) => Engine.Write("Error: " + exception);
    }
}
