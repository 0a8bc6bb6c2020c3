/*
 * Loads localized strings from a comma-separated text resource into a dictionary, keyed by the
 * first column, with each value taken from the column that matches Language. GetString loads the
 * default resource on first use and returns a bracketed key for missing entries; FormatString
 * passes that result to string.Format. Loading happens once, so changing Language later has no
 * effect until Initialize is called again.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public static class Localization {
    public enum Languages { en, fr, it, de, es };
    public static Languages Language = Languages.en;

    static bool initialized = false;
    static Dictionary<string, string> keys;

    static string localeFilename;
    public static void Initialize(string filename) {
        initialized = true;
        keys = new Dictionary<string, string>();
        localeFilename = filename;
        FillDictionaryFromFile();
    }

    private static void FillDictionaryWithStream(ref MemoryStream stream) {
        StreamReader sr = new StreamReader(stream);
        string next;
        while ((next = sr.ReadLine()) != null) {
            List<string> tokens = GetTokens(next, sr);
            // Column 0 is the key, so languages start at column 1: en reads column 1 and de column
            // 4; rows with too few columns are skipped.
            if (tokens.Count > ((int)Language) + 1) {
                string key = tokens[0].Replace("\"", string.Empty);
                string value = tokens[((int)Language) + 1].Replace("\"", string.Empty);
                // Every quote character is dropped and each | becomes a line break; a repeated key
                // keeps its last value.
                value = value.Replace("|", "\n");
                keys[key] = value;
            }
        }
        sr.Close();
    }

    private static void FillDictionaryFromFile() {
        TextAsset asset = Resources.Load(localeFilename) as TextAsset;
        if (asset != null) {
            MemoryStream stream = new MemoryStream(asset.bytes);
            FillDictionaryWithStream(ref stream);
        }
    }

    public static void WriteDictionaryToFile() {
        FileStream fs = null;
        fs = File.Open("Assets/Resources/" + localeFilename + "_new.txt", FileMode.Create);
        if (fs != null) {
            StreamWriter wf = new StreamWriter(fs);
            foreach (KeyValuePair<string, string> pair in keys) {
                string value = pair.Value;
                string key = pair.Key;
                wf.WriteLine("\"" + key + "\",\"" + value + "\"");
            }
            wf.Close();
            fs.Close();
        }
    }

    private static List<string> GetTokens(string input, StreamReader sr) {
        List<string> ret = new List<string>();
        bool isQuoted = false;
        int i = 0;
        int start = 0;
        for (; i < input.Length; ++i) {
            char current = input[i];
            if (current == '"') {
                isQuoted = !isQuoted;
            }
            // A quoted field still open at the end of the line pulls in the next line, so the loop
            // goes on over the joined text instead of closing the token here.
            if (i == input.Length - 1 && isQuoted) {
                string next = sr.ReadLine();
                if (next != null) {
                    input += "\n" + next;
                }
            }
            // Example: "a","b,c",d yields "a", "b,c" and d, because the comma inside quotes does
            // not split.
            if (current == ',' || i == input.Length - 1) {
                if (!isQuoted) {
                    int size = i - start + (i == input.Length - 1 ? 1 : 0);
                    string token = input.Substring(start, size);
                    ret.Add(token);
                    start = i + 1;
                }
            }
        }
        return ret;
    }

    public static string GetString(string key) {
        if (!initialized) {
            Initialize("Localization/locale");
        }
        if (!keys.ContainsKey(key)) {
            // A missing key is stored as [key], so it shows on screen and is also written out by
            // WriteDictionaryToFile.
            keys[key] = "[" + key + "]";
        }

        return keys[key];
    }

    public static string FormatString(string key, params object[] args) {
        string str = GetString(key);
        return string.Format(str, args);
    }
}
