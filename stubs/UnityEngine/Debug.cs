// Stand-in for UnityEngine's Debug: messages go to standard error (no Unity on this machine).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(message);
        }

        public static void LogWarning(object message)
        {
            Write(message);
        }

        public static void LogError(object message)
        {
            Write(message);
        }

        private static void Write(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
