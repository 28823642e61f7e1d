// Stand-in for Unity Remote Settings (UnityEngine.RemoteSettings): values from the JSON file the host names in FilePath; Updated is raised once at start (on the first frame that has a listener) and on ForceUpdate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        // Set by the host (--remote FILE): a JSON object of key -> number / bool / string. No file: every Get returns its default.
        public static string FilePath;

        static Dictionary<string, JsonElement> values;
        static UpdatedEventHandler updated;
        static bool startupRaised;

        public static event UpdatedEventHandler Updated { add => updated += value; remove => updated -= value; }

        static RemoteSettings()
        {
            EngineHost.AfterLateUpdate += () =>
            {
                if (startupRaised || updated == null) return;
                startupRaised = true;
                try { updated(); }
                catch (Exception e) { Life.LogException(e); }
            };
        }

        public static void ForceUpdate()
        {
            values = null;
            // Raises Updated at once from the file; Unity fetches from the server first and raises
            // it later.
            updated?.Invoke();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Find(key, out var v) && v.ValueKind == JsonValueKind.Number ? (v.TryGetInt32(out int i) ? i : (int)v.GetDouble()) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Find(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            if (!Find(key, out var v)) return defaultValue;
            if (v.ValueKind == JsonValueKind.True) return true;
            if (v.ValueKind == JsonValueKind.False) return false;
            return defaultValue;
        }

        static bool Find(string key, out JsonElement value)
        {
            if (values == null) Load();
            return values.TryGetValue(key, out value);
        }

        static void Load()
        {
            values = new Dictionary<string, JsonElement>();
            if (string.IsNullOrEmpty(FilePath)) return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                foreach (var p in doc.RootElement.EnumerateObject()) values[p.Name] = p.Value.Clone();
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                EngineHost.Log("RemoteSettings: cannot read " + FilePath + ": " + e.Message);
            }
        }
    }
}
