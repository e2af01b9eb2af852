// Stand-in for UnityEngine.PlayerPrefs (the Unity engine is not available here): kept in
// Application.persistentDataPath/playerprefs.json, read on first use, written by Save (and at host quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        sealed class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_Path;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        /// <summary>
        /// The store is reread whenever Application.persistentDataPath changes, so values set but
        /// not yet saved are lost on such a change; Unity's PlayerPrefs are not kept under that
        /// path and never drop values this way.
        /// </summary>
        static Store Data {
            get {
                string path = FilePath;
                if (s_Store == null || s_Path != path) {
                    s_Path = path;
                    s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    if (s_Store == null) s_Store = new Store();
                }
                return s_Store;
            }
        }

        static void Remove(string key) {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; }

        public static int GetInt(string key, int defaultValue) {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue) {
            float v;
            return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue) {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key) {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void Save() {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Unsaved values are dropped (EngineHost.Reset); the file is read again on next use.
        internal static void ClearCache() { s_Store = null; }
    }
}
