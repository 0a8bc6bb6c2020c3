// Stand-in for the Unity engine (UnityEngine): Resources.Load and the assets it gives (textures, audio clips, fonts, text).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static readonly Dictionary<string, string> files = new Dictionary<string, string>();
        static string indexed;

        // ResourcesPath/path.png, .wav, .ttf or .txt, the path's case ignored as Unity does; null when there is no such file
        public static Object Load(string path)
        {
            string file;
            if (!Index().TryGetValue(path.ToLowerInvariant(), out file)) return null;
            Object found;
            if (cache.TryGetValue(file, out found) && found != null) return found;
            byte[] data = File.ReadAllBytes(file);
            switch (Path.GetExtension(file))
            {
                case ".png": found = Texture2D.FromPng(data); break;
                case ".wav": found = AudioClip.FromWav(data); break;
                case ".ttf": found = new Font(); break;
                default: found = new TextAsset(data); break;
            }
            found.name = path.Substring(path.LastIndexOf('/') + 1);
            found.path = path;
            cache[file] = found;
            return found;
        }

        // every loadable file under ResourcesPath by its lower-case path without the extension
        static Dictionary<string, string> Index()
        {
            if (indexed == UnityPlayer.ResourcesPath) return files;
            indexed = UnityPlayer.ResourcesPath;
            files.Clear();
            if (!Directory.Exists(indexed)) return files;
            foreach (string ext in new[] { ".txt", ".ttf", ".wav", ".png" })
                foreach (string f in Directory.GetFiles(indexed, "*" + ext, SearchOption.AllDirectories))
                    files[Path.GetRelativePath(indexed, f)[..^ext.Length].Replace('\\', '/').ToLowerInvariant()] = f;
            return files;
        }

        internal static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
        internal static int LittleEndian(byte[] b, int at) { return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }

        // size from the IHDR chunk that follows the 8-byte signature
        internal static Texture2D FromPng(byte[] data)
        {
            // Only the width and height are read from the file; the pixels are not kept, unlike a
            // Unity Texture2D, which holds its pixel data.
            Texture2D t = new Texture2D();
            if (data.Length >= 24)
            {
                t.width = Resources.BigEndian(data, 16);
                t.height = Resources.BigEndian(data, 20);
            }
            return t;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// An internal field in this stub; Unity gives a clip's length as a public read-only
        /// property.
        /// </summary>
        internal float length;  // seconds

        internal AudioClip() { }

        // length = size of the data chunk / bytes per second of the fmt chunk
        internal static AudioClip FromWav(byte[] data)
        {
            AudioClip clip = new AudioClip();
            int bytesPerSecond = 0, at = 12;
            while (at + 8 <= data.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, at, 4);
                int size = Resources.LittleEndian(data, at + 4);
                if (id == "fmt " && at + 20 <= data.Length) bytesPerSecond = Resources.LittleEndian(data, at + 16);
                if (id == "data")
                {
                    if (bytesPerSecond > 0) clip.length = (float)size / bytesPerSecond;
                    break;
                }
                at += 8 + size + (size & 1);
                if (size < 0) break;
            }
            return clip;
        }
    }

    public sealed class Font : Object
    {
        internal Font() { }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] data;

        /// <summary>
        /// Only bytes is offered in this stub; Unity's TextAsset also gives the contents as a
        /// string through text.
        /// </summary>
        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return data; } }
    }
}
