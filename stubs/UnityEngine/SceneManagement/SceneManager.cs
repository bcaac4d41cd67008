// Stands in for Unity's SceneManager: scenes are built by callbacks the host registers with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        /// <summary>At once from outside the player loop; at the end of the frame from inside it (as Unity: next frame).</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { scene = sceneBuildIndex };
            Engine.Loads.Add(op);
            return op;
        }
        /// <summary>Loaded at the end of a frame, once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Engine.SceneIndex(sceneName));
    }
}
