// Stand-in for Unity's assets and Resources (stubs/UnityEngine): Texture2D holds bytes, AudioClip and TextAsset placeholders, Resources from src/Resources.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        /// <summary>The picture's file bytes (a stand-in draws nothing).</summary>
        public byte[] bytes = new byte[0];
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D() { width = height = 2; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
        /// <summary>As Unity: PNG loads as ARGB32, JPG as RGB24, anything else is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            var d = data ?? new byte[0];
            bool png = d.Length >= 24 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G', jpg = d.Length > 2 && d[0] == 0xFF && d[1] == 0xD8;
            if (!png && !jpg) return false;
            bytes = d;
            format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            // A JPG is accepted here without touching width and height, which keep their old
            // values, whereas Unity resizes the texture to the loaded image for JPG as well as
            // PNG.
            if (png) { width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19]; height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]; }
            return true;
        }
        /// <summary>
        /// Hands back the stored file bytes, which may be a JPG or empty, where Unity encodes the
        /// texture's pixels as a new PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return bytes; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public byte[] bytes = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string root;
        /// <summary>src/Resources: copied beside the built assemblies, else found walking up from them.</summary>
        internal static string Root
        {
            get
            {
                if (root != null) return root;
                var dir = Path.GetDirectoryName(typeof(Resources).Assembly.Location);
                if (Directory.Exists(Path.Combine(dir, "Resources"))) return root = Path.Combine(dir, "Resources");
                for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return root = Path.Combine(d.FullName, "src", "Resources");
                return root = Path.Combine(dir, "Resources");
            }
        }
        static readonly string[] text = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] pictures = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
        static readonly string[] sounds = { ".mp3", ".wav", ".ogg", ".aif" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        static readonly System.Collections.Generic.Dictionary<string, Object> loaded = new System.Collections.Generic.Dictionary<string, Object>();
        internal static void Reset() { loaded.Clear(); }
        public static Object Load(string path, Type type)
        {
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f))
            {
                Object o;
                if (!loaded.TryGetValue(f, out o) || !o) o = loaded[f] = Make(f, Path.GetFileName(full));
                if (o == null) continue;
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            }
            return null;
        }
        /// <summary>
        /// Pictures load as an empty 2x2 Texture2D and sounds as AudioClips one second long,
        /// without reading the file, unlike Unity, which gives the real image and the clip's real
        /// length.
        /// </summary>
        static Object Make(string file, string name)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            Object o = null;
            if (ext == ".prefab") o = new GameObject(name) { blank = true, asset = true, prefab = true };
            else if (text.Contains(ext)) o = new TextAsset { bytes = File.ReadAllBytes(file) };
            else if (pictures.Contains(ext)) o = new Texture2D();
            else if (sounds.Contains(ext)) o = new AudioClip { length = 1 };
            if (o != null) o.name = name;
            return o;
        }
        public static void UnloadUnusedAssets() { GC.Collect(); }
    }
}
