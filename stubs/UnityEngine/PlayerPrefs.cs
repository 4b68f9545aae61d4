// Stand-in for the game engine's PlayerPrefs: kept in one JSON file (FilePath), loaded on first use, written by Save().
using System;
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

        static string filePath = "playerprefs.json";
        static Store store;

        /// <summary>The file the prefs live in. Setting it drops what is in memory; the next access reads the new file.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; store = null; }
        }

        /// <summary>Drops what is in memory and reads the file again (a restart).</summary>
        public static void Reload() { store = null; }

        static Store Data
        {
            get
            {
                if (store != null) return store;
                store = new Store();
                if (File.Exists(filePath))
                {
                    try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) ?? new Store(); }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                }
                return store;
            }
        }

        /// <summary>
        /// Only this call writes the file, so changes that are not saved are lost on Reload or on a
        /// new FilePath; the engine also writes its prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value ?? ""; }
    }
}
