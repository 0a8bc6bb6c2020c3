// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file so they survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string loadedFrom;

        public static string GetString(string key)
        {
            Read();
            string v;
            return values.TryGetValue(key, out v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Read();
            values[key] = value ?? "";
            // Every set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
                sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(UnityPlayer.PrefsPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(UnityPlayer.PrefsPath, sb.ToString());
        }

        internal static void Reload() { loadedFrom = null; }

        // one "key<tab>value" a line, read again when the file's path changes
        static void Read()
        {
            if (loadedFrom == UnityPlayer.PrefsPath) return;
            loadedFrom = UnityPlayer.PrefsPath;
            values.Clear();
            if (!File.Exists(loadedFrom)) return;
            foreach (string line in File.ReadAllText(loadedFrom).Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab >= 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
