// Stand-in for the Unity engine API (not the real engine): UnityEngine.PlayerPrefs. Values live
// in memory, loaded on first use from <Application.persistentDataPath>/PlayerPrefs.txt (JSON)
// and written there by Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        const string IntKind = "int";
        const string StringKind = "string";

        // key -> (kind, value); null until first loaded.
        static Dictionary<string, KeyValuePair<string, string>> values;

        public static void SetInt(string key, int value)
        {
            Set(key, IntKind, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, StringKind, value ?? "");
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            int result;
            if (TryGet(key, IntKind, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return TryGet(key, StringKind, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return key != null && Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (key != null)
                Values.Remove(key);
        }

        /// <summary>Writes every value to PlayerPrefs.txt.</summary>
        public static void Save()
        {
            SortedDictionary<string, string[]> file = new SortedDictionary<string, string[]>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, KeyValuePair<string, string>> entry in Values)
                file[entry.Key] = new[] { entry.Value.Key, entry.Value.Value };
            string path = FilePath;
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }

        /// <summary>Drops the values in memory; the next access reads the file again.</summary>
        internal static void ResetServices()
        {
            // Values not saved are lost here, whereas Unity also writes PlayerPrefs to disk when
            // the application quits.
            values = null;
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        static Dictionary<string, KeyValuePair<string, string>> Values
        {
            get
            {
                if (values == null)
                    values = Load();
                return values;
            }
        }

        static Dictionary<string, KeyValuePair<string, string>> Load()
        {
            Dictionary<string, KeyValuePair<string, string>> result = new Dictionary<string, KeyValuePair<string, string>>();
            string path = FilePath;
            if (!File.Exists(path))
                return result;
            try
            {
                Dictionary<string, string[]> file = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
                if (file != null)
                {
                    foreach (KeyValuePair<string, string[]> entry in file)
                    {
                        if (entry.Value != null && entry.Value.Length == 2)
                            result[entry.Key] = new KeyValuePair<string, string>(entry.Value[0], entry.Value[1] ?? "");
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ", starting empty: " + e.Message);
            }
            return result;
        }

        static void Set(string key, string kind, string value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            Values[key] = new KeyValuePair<string, string>(kind, value);
        }

        // Unity keeps one key space: a key set as one kind reads as the default for another.
        static bool TryGet(string key, string kind, out string value)
        {
            KeyValuePair<string, string> entry;
            if (key != null && Values.TryGetValue(key, out entry) && entry.Key == kind)
            {
                value = entry.Value;
                return true;
            }
            value = null;
            return false;
        }
    }
}
