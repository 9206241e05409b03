// Stand-ins for Unity's device settings (Unity engine): Screen, QualitySettings and Shader globals.
// There is no display or GPU; they keep the values callers set.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>A portrait phone screen until SetResolution changes it.</summary>
        public static int width { get; private set; } = 640;

        public static int height { get; private set; } = 960;

        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public class Shader : Object
    {
        private static readonly List<string> propertyNames = new List<string>();
        internal static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();

        /// <summary>The same id for the same name, for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!propertyNames.Contains(name)) propertyNames.Add(name);
            return propertyNames.IndexOf(name);
        }

        public static void SetGlobalFloat(int nameID, float value)
        {
            globalFloats[nameID] = value;
        }
    }
}
