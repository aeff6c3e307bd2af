// Stand-in for the Unity engine: UnityEngine.SceneManagement. The Player builds one scene, the main
// scene, build index 0.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = 0 }; }
    }
}
