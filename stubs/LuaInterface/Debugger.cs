// Stand-in for ToLua's Debugger: log helpers with optional format arguments, over UnityEngine.Debug.
using UnityEngine;

namespace LuaInterface
{
    public static class Debugger
    {
        // When false, Log and LogWarning print nothing; LogError always prints.
        public static bool useLog = true;

        public static void Log(string message)
        {
            if (useLog) Debug.Log(message);
        }

        public static void Log(object message)
        {
            if (useLog) Debug.Log(message);
        }

        public static void Log(string format, params object[] args)
        {
            if (useLog) Debug.Log(string.Format(format, args));
        }

        public static void LogWarning(string message)
        {
            if (useLog) Debug.LogWarning(message);
        }

        public static void LogWarning(object message)
        {
            if (useLog) Debug.LogWarning(message);
        }

        public static void LogWarning(string format, params object[] args)
        {
            if (useLog) Debug.LogWarning(string.Format(format, args));
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        public static void LogError(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }
}
