// The game's logger: messages at or above Logger.level, formatted and written through UnityEngine.Debug.
// One class under two names: AlvaNia.Utils.Logger, and Logger everywhere through the global alias below.
global using Logger = AlvaNia.Utils.Logger;
using System;

namespace AlvaNia.Utils
{
    public static class Logger
    {
        /// <summary>
        /// GameConfig.SetLogLevel casts an int to this: 0 logs everything, 3 nothing.
        /// </summary>
        public enum LogLevel
        {
            DEBUG = 0,
            WARNING = 1,
            ERROR = 2,
            NONE = 3,
        }

        public static LogLevel level = LogLevel.DEBUG;

        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        public static void Log(string format, params object[] args)
        {
            if (level <= LogLevel.DEBUG)
            {
                UnityEngine.Debug.Log(Format(format, args));
            }
        }

        public static void LogWarning(string format, params object[] args)
        {
            if (level <= LogLevel.WARNING)
            {
                UnityEngine.Debug.LogWarning(Format(format, args));
            }
        }

        public static void LogError(string format, params object[] args)
        {
            if (level <= LogLevel.ERROR)
            {
                UnityEngine.Debug.LogError(Format(format, args));
            }
        }

        public static void LogError(Exception e)
        {
            if (level <= LogLevel.ERROR)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// A message without arguments is written as it is, so braces in it need no escaping.
        /// </summary>
        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
