// Stand-in for UnityEngine.Application, RuntimePlatform and SystemLanguage (Unity engine): a playing
// Android player whose levels are the scenes the start registers with Engine; the system language
// comes from UNITY_SYSTEM_LANGUAGE (default English).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        /// <summary>The game is built for Android; the stand-in plays that build.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>The folder of the running program.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static int levelCount { get { return Engine.SceneCount; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out language) ? language : SystemLanguage.English;
            }
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadScene(index);
        }

        /// <summary>There is no web page around the player: the script is written on the console.</summary>
        public static void ExternalEval(string script)
        {
            Console.WriteLine("[ExternalEval] " + script);
        }

        /// <summary>Hands every later log entry to the handler; a new registration replaces the old one.</summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        Android
    }

    public enum SystemLanguage
    {
        English,
        French,
        Greek,
        Hebrew,
        Indonesian,
        Italian,
        Portuguese,
        Spanish,
        Turkish
    }
}
