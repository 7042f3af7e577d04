// Stand-in for the Unity engine (not the real thing): PlayerPrefs kept in a plain text file, so that
// saved progress survives a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Saved values, one `key TAB value` a line; loaded on first use, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> entries = new Dictionary<string, string>();
        static string filePath = "PlayerPrefs.txt";
        static bool loaded;

        /// <summary>The file the prefs live in (the working folder by default); setting it reloads.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                loaded = false;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int result;
            return int.TryParse(Get(key), out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        static string Get(string key)
        {
            Load();
            string value;
            return entries.TryGetValue(key, out value) ? value : null;
        }

        static void Set(string key, string value)
        {
            Load();
            entries[key] = value;
            Write();
        }

        static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            entries.Clear();
            if (File.Exists(filePath))
            {
                foreach (string line in File.ReadAllLines(filePath))
                {
                    string[] parts = line.Split('\t');
                    entries[parts[0]] = parts[1];
                }
            }
        }

        static void Write()
        {
            File.WriteAllLines(filePath, entries.Select(e => e.Key + "\t" + e.Value));
        }
    }
}
