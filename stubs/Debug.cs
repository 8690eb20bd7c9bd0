// Stand-in for Unity's Debug (UnityEngine): log lines on standard output as [log], [warning], [error]; DrawLine draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine("[log] " + Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("[warning] " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("[error] " + Text(message)); }

        // A gizmo line is only seen in the editor's scene view; there is none here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
