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

        static void Remove(string key) { store.ints.Remove(key); store.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => store.ints.TryGetValue(key, out int v) ? v : 0;
        public static string GetString(string key) => store.strings.TryGetValue(key, out string v) ? v : "";
    }
}
