// Stand-in for the Unity engine: UnityEngine.RenderSettings, the scene's lighting settings, kept as
// set (nothing is lit).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
    }
}
