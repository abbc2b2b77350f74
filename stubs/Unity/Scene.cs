// Part of the stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is built by the builder that
// the host registered under its name (EngineHost.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the current frame (at once when called outside a frame): destroys every root
        /// object not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
