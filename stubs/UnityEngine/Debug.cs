// Stand-in for the Unity engine: UnityEngine.Debug. Log lines go to the Player's output as
// "log: ...", errors as "error: ...".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write("log: " + message); }
        public static void LogError(object message) { EngineHost.Write("error: " + message); }
    }
}
