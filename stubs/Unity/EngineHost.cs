// Part of the stand-in for the Unity engine: EngineHost (what a host program uses to run the game: scenes,
// frames, touches, output) and the engine services Time, Screen, Application and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine. Each Step is one frame of 1/60 s, in this order: web requests started
    /// earlier complete; time advances (scaled by Time.timeScale); the touches given by SetTouches become
    /// Input's; pending Start calls; fixed steps (FixedUpdate, then the 2D trigger test); Update; due Invoke
    /// calls; coroutines; LateUpdate; at the end WaitForEndOfFrame coroutines, then due Destroy calls and a
    /// pending SceneManager.LoadScene.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Destroys every object (OnDisable/OnDestroy run), drops invokes, coroutines, requests and
        /// touches, sets time 0, timeScale 1, frame 0, screen 1080x1920, unloads PlayerPrefs and reseeds Random.
        /// Scene builders, GameAssembly, the data path and Output are kept. Raises Resetting at the end.</summary>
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
        public static Assembly GameAssembly { get { return Engine.gameAssembly; } set { Engine.gameAssembly = value; } }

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

        /// <summary>Sets Screen.width and Screen.height (1080 x 1920 by default).</summary>
        public static void SetScreen(int width, int height) { Engine.screenW = width; Engine.screenH = height; }

        /// <summary>Frames run since Reset (Time.frameCount).</summary>
        public static int Frame => Engine.frameCount;

        /// <summary>True while a Step is running.</summary>
        public static bool InFrame => Engine.inFrame;

        /// <summary>Debug.LogError / LogException calls (including the engine's own error lines) since Reset.</summary>
        public static int ErrorCount => Engine.errorCount;

        /// <summary>How long a Step waits at most for the web requests of earlier frames (15 s).</summary>
        public static float WebTimeout { get; set; } = 15f;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested => Engine.quitRequested;

        /// <summary>Raised at the end of Reset, for plug-ins that keep static state.</summary>
        public static event Action Resetting
        {
            add { Engine.resetting += value; }
            remove { Engine.resetting -= value; }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.sceneLoadTime);
        public static float smoothDeltaTime => Engine.deltaTime;
        public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = Math.Max(0.0001f, value); } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount => Engine.frameCount;
        /// <summary>Scales game time (deltaTime, time, Invoke, WaitForSeconds, fixed steps); 0 pauses it.</summary>
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0f, value); } }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width => Engine.screenW;
        public static int height => Engine.screenH;
        public static float dpi => 420f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34, Unknown = 42 }

    /// <summary>The app: an Android phone; OpenURL prints "OpenURL &lt;url&gt;" to EngineHost.Output.</summary>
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
        public static string temporaryCachePath => persistentDataPath;
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static string productName => "Game";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Engine.Write("OpenURL " + url);
        public static void Quit() { Engine.quitRequested = true; }
        public static void Quit(int exitCode) { Engine.quitRequested = true; }
    }

    /// <summary>Lines to EngineHost.Output: Log(x) writes x; warnings start "Warning: ", errors "Error: ".</summary>
    public static class Debug
    {
        static string Text(object m) => m == null ? "Null" : m is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m.ToString();
        public static bool isDebugBuild => true;

        public static void Log(object message) => Engine.Write(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Engine.Write("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogError(object message) { Engine.errorCount++; Engine.Write("Error: " + Text(message)); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogException(Exception exception) { Engine.errorCount++; Engine.Write("Error: " + exception); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }
}
