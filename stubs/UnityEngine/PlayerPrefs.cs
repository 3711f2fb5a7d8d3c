// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/values kept in a JSON file in Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_LoadedFrom;

        internal static void Forget()
        {
            s_Store = null;
            s_LoadedFrom = null;
        }

        /// <summary>
        /// Unity keeps PlayerPrefs outside persistentDataPath on desktop platforms, in the registry
        /// on Windows and a plist on macOS.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Store Prefs
        {
            get
            {
                if (s_Store == null || s_LoadedFrom != FilePath)
                {
                    s_LoadedFrom = FilePath;
                    s_Store = File.Exists(s_LoadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_LoadedFrom)) : new Store();
                }
                return s_Store;
            }
        }

        public static void Save()
        {
            Store prefs = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedFrom));
            File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(prefs));
        }

        static void Remove(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Prefs.ints[key] = value;
            // Unity keeps changes in memory until Save or quit; here each setter writes the file
            // at once.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Prefs.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Prefs.strings[key] = value;
            Save();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Prefs.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Prefs.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Prefs.strings.TryGetValue(key, out v) ? v : defaultValue;
        }
    }
}
