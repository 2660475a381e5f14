// Stand-in for the engine's scene manager (UnityEngine.SceneManagement): scenes are the builders
// registered with EngineHost.RegisterScene; a load happens at the end of the current frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        internal string sceneName;

        public int buildIndex { get { return index; } }

        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.activeScene; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            EngineHost.pendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineHost.pendingScene = EngineHost.SceneIndex(sceneName);
            return new AsyncOperation();
        }
    }
}
