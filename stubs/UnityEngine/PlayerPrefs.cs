// Stand-in for Unity's PlayerPrefs (UnityEngine): key/value prefs kept in playerprefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values live in three typed dictionaries that only Save and Load write to and read from the
    /// JSON file; a missing file gives an empty store, and setting a key first drops it from the
    /// other two dictionaries, so each key holds one value.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }

        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }
    }
}
