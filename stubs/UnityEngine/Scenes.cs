// Stand-in for the Unity engine, not the engine: scene loading, run by the host at the end of a frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public delegate void SceneLoaded(Scene scene, LoadSceneMode mode);
        public static event SceneLoaded sceneLoaded;

        public static void LoadScene(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Host.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => Get(Host.activeScene);

        static Scene Get(int index) => new Scene { name = Host.SceneName(index), buildIndex = index };
        internal static void RaiseLoaded(int index) => sceneLoaded?.Invoke(Get(index), LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}
