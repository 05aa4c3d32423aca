// Stand-in for Unity's PlayerPrefs: int and float settings kept in the file PlayerPrefs.json in
// Application.persistentDataPath (written on every change), so they last across launches. GetInt
// of a float key truncates it; GetFloat of an int key converts it.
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
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Current
        {
            get
            {
                string path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Store s = Current;
            if (s.ints.TryGetValue(key, out int i)) return i;
            if (s.floats.TryGetValue(key, out float f)) return (int)f;
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            Store s = Current;
            if (s.floats.TryGetValue(key, out float f)) return f;
            if (s.ints.TryGetValue(key, out int i)) return i;
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store s = Current;
            s.floats.Remove(key);
            s.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Current;
            s.ints.Remove(key);
            s.floats[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Current.ints.Clear();
            Current.floats.Clear();
            Save();
        }

        /// <summary>Writes the settings to the file (every change already does).</summary>
        public static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Current));
        }

        /// <summary>Forgets the loaded settings; the next call reads the file again.</summary>
        internal static void ResetStandIn()
        {
            store = null;
            loadedFrom = null;
        }
    }
}
