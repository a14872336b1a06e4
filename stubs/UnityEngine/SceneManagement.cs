// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): loads run the scene
// builder that the host registered with Engine.RegisterScene, at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(sceneName, true); }
        internal static void OnSceneLoaded(string sceneName) { sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
