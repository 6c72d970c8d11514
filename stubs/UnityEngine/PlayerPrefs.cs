// Stand-in of the Unity engine (not the engine itself): PlayerPrefs, own code written from the callers.
// The values live in PlayerPrefs.json under Application.persistentDataPath, written by Save as in the
// engine; when that folder changes, the next access reads the file in the new one.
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

        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Current
        {
            get
            {
                string path = FilePath;
                if (store == null || path != loadedFrom)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        static Store Remove(string key)
        {
            Store s = Current;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
            return s;
        }

        public static void SetInt(string key, int value) { Remove(key).ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key).floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key).strings[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Current.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { float v; return Current.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v; return Current.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            Store s = Current;
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key) { Remove(key); }

        public static void Save()
        {
            Store s = Current;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s));
        }

        internal static void ResetState()
        {
            store = null;
            loadedFrom = null;
        }
    }
}
