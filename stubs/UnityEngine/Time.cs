// Stand-in for the Unity engine: UnityEngine.Time. Every frame of the Player lasts 0.02 s of game
// time and runs one fixed step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
