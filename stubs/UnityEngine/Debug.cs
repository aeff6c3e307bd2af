// Stand-in for the Unity engine: UnityEngine.Debug. Log lines go to the Player's output as
// "log: ...", errors as "error: ..."; DrawRay is kept with what the frame drew.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write("log: " + message); }
        public static void LogError(object message) { EngineHost.Write("error: " + message); }

        /// <summary>A line from start along dir, recorded with what the frame drew.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            EngineHost.Draw("Debug.DrawRay " + start + "-" + (start + dir) + " " + color);
        }
    }
}
