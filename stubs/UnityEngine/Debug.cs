// Stand-in for Unity's Debug: Log and LogError go to lists the host can read and to
// the host's hook (the console when none is set); DrawRay draws nothing (there is no editor view).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly List<string> errors = new List<string>();

        /// <summary>The messages passed to LogError, oldest first.</summary>
        public static IReadOnlyList<string> Errors => errors;

        /// <summary>Optional host hook called with each message.</summary>
        public static Action<string> LogHandler { get; set; }

        public static void Log(object message) => Write(message?.ToString() ?? "Null", false);

        public static void LogError(object message) => Write(message?.ToString() ?? "Null", true);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        static void Write(string text, bool error)
        {
            if (error) errors.Add(text);
            (LogHandler ?? Console.WriteLine)(text);
        }

        internal static void ResetStandIn()
        {
            errors.Clear();
            LogHandler = null;
        }
    }
}
