// Stand-in for UnityEngine.PlayerPrefs (Unity engine): the values are kept in playerprefs.json in a
// folder (UNITY_PLAYERPREFS_DIR, else ~/.lionrush/playerprefs), read on first use and written on
// each change, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string folder;
        private static Dictionary<string, object> values;

        /// <summary>The folder of the file; setting it makes the next call read the file there.</summary>
        public static string Folder
        {
            get
            {
                return folder ?? Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lionrush", "playerprefs");
            }
            set
            {
                folder = value;
                values = null;
            }
        }

        private static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (var each in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                {
                    values[each.Name] = each.Value.ValueKind == JsonValueKind.Number ? each.Value.GetInt32() : (object)each.Value.GetString();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        /// <summary>The int kept under the key; the default when there is none or it holds a string.</summary>
        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
