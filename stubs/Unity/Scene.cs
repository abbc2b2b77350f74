// Part of the stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is built by the builder that
// the host registered under its name (EngineHost.RegisterScene).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => !string.IsNullOrEmpty(name);
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        internal static void ClearEvents() => sceneLoaded = null;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName, buildIndex = Engine.SceneIndex(Engine.sceneName) };
        public static int sceneCount => 1;

        /// <summary>At the end of the current frame (at once when called outside a frame): destroys every root
        /// object not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, null);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(Engine.SceneName(sceneBuildIndex), null);
        /// <summary>As LoadScene; the operation is done once the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}
