// Part of the stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/playerprefs.json and
// written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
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

        /// <summary>Forgets every key (the file stays as it is).</summary>
        internal static void Unload() { store = new Store(); }

        /// <summary>Reads the keys from the data folder's file (none when it is missing or unreadable).</summary>
        internal static void Load()
        {
            store = new Store();
            try
            {
                if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
            }
            catch (JsonException) { store = new Store(); }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Remove(string key) { store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
    }
}
