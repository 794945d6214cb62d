// Stand-in for the Unity engine (not the engine itself): scene loading, carried out at the end of
// the frame by the host.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}
