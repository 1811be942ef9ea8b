// Stand-in for Unity's UnityEngine.PlayerPrefs: typed values kept in memory and in a plain text file, one
// "type<TAB>key<TAB>value" line each. Save writes the file, and so does the end of the process when values
// changed (as Unity saves on quit). Stand-in API: PlayerPrefs.filePath, which the host or a test may set;
// by default the ROADREDEMPTION_PLAYERPREFS environment variable, else a file in the temp folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string path;
        private static bool loaded;
        private static bool dirty;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => SaveOnExit();
        }

        public static string filePath
        {
            get
            {
                if (path == null)
                {
                    path = Environment.GetEnvironmentVariable("ROADREDEMPTION_PLAYERPREFS");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Path.GetTempPath(), "RoadRedemption", "PlayerPrefs.txt");
                    }
                }
                return path;
            }
            set
            {
                path = value;
                loaded = false;
                dirty = false;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                dirty = true;
            }
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                char type = pair.Value is int ? 'i' : pair.Value is float ? 'f' : 's';
                string value = type == 'f' ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string folder = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(filePath, text.ToString());
            dirty = false;
        }

        private static void SaveOnExit()
        {
            try
            {
                if (dirty)
                {
                    Save();
                }
            }
            catch (IOException e)
            {
                Console.WriteLine("PlayerPrefs not saved: " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("PlayerPrefs not saved: " + e.Message);
            }
        }

        /* A key holding a value of another type answers the default, as in Unity. */
        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            dirty = true;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    Load();
                }
                return values;
            }
        }

        private static void Load()
        {
            values.Clear();
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = value;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char next = s[++i];
                    c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
