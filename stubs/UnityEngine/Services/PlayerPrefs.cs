// Plain stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in prefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static string file;
        static Dictionary<string, object> values;

        // Reloads when persistentDataPath points at another folder (tests switch it per test).
        static Dictionary<string, object> Values()
        {
            string f = Path.Combine(Application.persistentDataPath, "prefs.json");
            if (f == file) return values;
            file = f;
            values = new Dictionary<string, object>();
            if (File.Exists(f))
                foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)))
                    values[kv.Key] = kv.Value[0] == "i" ? int.Parse(kv.Value[1], CultureInfo.InvariantCulture)
                        : kv.Value[0] == "f" ? float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : (object)kv.Value[1];
            return values;
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate) return Values().TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            // Each set writes prefs.json at once; Unity keeps changes in memory and writes them
            // only on Save or when the app quits.
            lock (gate) { Values()[key] = value; Save(); }
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key)
        {
            lock (gate) return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (gate) if (Values().Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            lock (gate) { Values().Clear(); Save(); }
        }

        public static void Save()
        {
            lock (gate)
            {
                var data = new Dictionary<string, string[]>();
                foreach (var kv in Values())
                    data[kv.Key] = kv.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                        : kv.Value is float f ? new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) } : new[] { "s", (string)kv.Value };
                File.WriteAllText(file, JsonSerializer.Serialize(data));
            }
        }
    }
}
