// Stand-in for the Unity engine (not the real thing): PlayerPrefs kept in a plain text file, so that
// saved progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Saved ints and strings. The file has one `key TAB type TAB value` a line (type i or s), with
    /// backslash, tab and line breaks escaped as \\, \t, \n, \r. Loaded on first use, written on
    /// every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string IntType = "i";
        private const string StringType = "s";

        private static readonly object gate = new object();
        private static readonly Dictionary<string, KeyValuePair<string, string>> entries =
            new Dictionary<string, KeyValuePair<string, string>>();
        private static string filePath = "PlayerPrefs.txt";
        private static bool loaded;

        /// <summary>The file the prefs live in (the working folder by default); setting it reloads.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                lock (gate)
                {
                    filePath = value;
                    Load();
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            if (TryGet(key, IntType, out value))
            {
                int result;
                if (int.TryParse(value, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, IntType, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return TryGet(key, StringType, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, StringType, value ?? string.Empty);
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                loaded = true;
                entries.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                EnsureLoaded();
                Write();
            }
        }

        // A key saved with another type reads as missing, as in Unity.
        private static bool TryGet(string key, string type, out string value)
        {
            lock (gate)
            {
                EnsureLoaded();
                KeyValuePair<string, string> entry;
                if (key != null && entries.TryGetValue(key, out entry) && entry.Key == type)
                {
                    value = entry.Value;
                    return true;
                }
                value = null;
                return false;
            }
        }

        private static void Set(string key, string type, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (gate)
            {
                EnsureLoaded();
                entries[key] = new KeyValuePair<string, string>(type, value);
                Write();
            }
        }

        private static void EnsureLoaded()
        {
            if (!loaded)
            {
                Load();
            }
        }

        private static void Load()
        {
            entries.Clear();
            loaded = true;
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || (parts[1] != IntType && parts[1] != StringType))
                {
                    continue;
                }
                entries[Unescape(parts[0])] = new KeyValuePair<string, string>(parts[1], Unescape(parts[2]));
            }
        }

        private static void Write()
        {
            var text = new StringBuilder();
            foreach (var pair in entries)
            {
                text.Append(Escape(pair.Key)).Append('\t')
                    .Append(pair.Value.Key).Append('\t')
                    .Append(Escape(pair.Value.Value)).Append('\n');
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(filePath, text.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string s)
        {
            var b = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': b.Append("\\\\"); break;
                    case '\t': b.Append("\\t"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    default: b.Append(c); break;
                }
            }
            return b.ToString();
        }

        private static string Unescape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 't': b.Append('\t'); break;
                        case 'n': b.Append('\n'); break;
                        case 'r': b.Append('\r'); break;
                        default: b.Append(s[i]); break;
                    }
                }
                else
                {
                    b.Append(c);
                }
            }
            return b.ToString();
        }
    }
}
