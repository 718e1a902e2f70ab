// Stand-in for Unity's asset types and Resources: TextAsset, Texture, Texture2D, Sprite, Font, AudioClip, Resources, text enums (engine host program; not rebuilt, plain working replacement).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only the decoded string is exposed; Unity's TextAsset also gives the raw bytes.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;   // UTF-8 BOM
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    /// <summary>Pixels are kept only for textures made in code (transparent at first); art loaded
    /// from Resources is placeholder art and reads as opaque white.</summary>
    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// This stub has no SetPixels or Apply, so pixels are never written: a texture built with
        /// the public constructor reads back as all transparent, unlike Unity, where SetPixels can
        /// fill it.
        /// </summary>
        Color[] pixels;
        Color fill;
        internal bool readable = true;

        public Texture2D(int width, int height)
        {
            w = width; h = height;
            pixels = new Color[width * height];
        }
        internal Texture2D(int width, int height, Color fill)
        {
            w = width; h = height;
            this.fill = fill;
        }

        static Texture2D white;
        /// <summary>A small opaque white texture (Graphic's default).</summary>
        public static Texture2D whiteTexture
        {
            get { return white ?? (white = new Texture2D(4, 4, new Color(1, 1, 1, 1)) { name = "UnityWhite" }); }
        }

        void CheckReadable()
        {
            if (!readable) throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckReadable();
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new UnityException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + w + ")");
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = pixels == null ? fill : pixels[(y + j) * w + x + i];
            return result;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect area;
        /// <summary>
        /// The pivot in pixels and ppu are stored but nothing exposes them, unlike Unity's Sprite,
        /// which offers them as pivot and pixelsPerUnit.
        /// </summary>
        Vector2 pivotPixels;
        float ppu = 100f;

        Sprite() { }

        /// <summary>pivot is normalised (0..1 of the rect).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.tex = texture;
            s.area = rect;
            s.pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.ppu = pixelsPerUnit;
            return s;
        }

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return area; } }
        public Rect textureRect { get { return area; } }
        public Vector4 border { get { return Vector4.zero; } }
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    /// <summary>Plays nothing.</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// These enums hold only some of Unity's values: Unity also has HorizontalWrapMode.Overflow,
    /// TextAnchor's MiddleRight and the three Lower positions, and FontStyle's Bold, Italic and
    /// BoldAndItalic.
    /// </summary>
    public enum HorizontalWrapMode { Wrap }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter }
    public enum FontStyle { Normal }

    /// <summary>
    /// Loads from the folder named by UNITY_RESOURCES (default: "Resources" beside the program):
    /// TextAsset from .txt/.xml/.json/.bytes/.csv, Texture2D and Sprite from .png/.jpg (size read
    /// from the header, pixels opaque white), Font from .ttf/.otf, AudioClip from .wav/.ogg/.mp3.
    /// Null when there is no such file. Loaded assets are cached per path and type.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Reset() { cache.Clear(); }

        static readonly string[] textExt = { ".txt", ".xml", ".json", ".bytes", ".csv" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] fontExt = { ".ttf", ".otf" };
        static readonly string[] audioExt = { ".wav", ".ogg", ".mp3" };

        static string Folder
        {
            get { return Settings.Get("UNITY_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources")); }
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type t = systemTypeInstance;
            string key = path.ToLowerInvariant() + "|" + t.FullName;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            o = null;
            if (t.IsAssignableFrom(typeof(TextAsset))) o = LoadText(path);
            if (o == null && t == typeof(Sprite)) o = LoadSprite(path);
            if (o == null && t.IsAssignableFrom(typeof(Texture2D))) o = LoadTexture(path);
            if (o == null && t.IsAssignableFrom(typeof(Font))) o = LoadNamed<Font>(path, fontExt);
            if (o == null && t.IsAssignableFrom(typeof(AudioClip))) o = LoadNamed<AudioClip>(path, audioExt);
            if (o != null) cache[key] = o;
            return o;
        }

        static TextAsset LoadText(string path)
        {
            string file = FindFile(path, textExt);
            if (file == null) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        static Texture2D LoadTexture(string path)
        {
            string key = path.ToLowerInvariant() + "|" + typeof(Texture2D).FullName;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null) return (Texture2D)cached;
            string file = FindFile(path, imageExt);
            if (file == null) return null;
            int w, h;
            ImageSize(File.ReadAllBytes(file), out w, out h);
            Texture2D tex = new Texture2D(w, h, new Color(1, 1, 1, 1)) { name = Path.GetFileNameWithoutExtension(file) };
            cache[key] = tex;
            return tex;
        }

        static Sprite LoadSprite(string path)
        {
            Texture2D tex = LoadTexture(path);
            if (tex == null) return null;
            Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            s.name = tex.name;
            return s;
        }

        static T LoadNamed<T>(string path, string[] extensions) where T : Object, new()
        {
            string file = FindFile(path, extensions);
            if (file == null) return null;
            return new T { name = Path.GetFileNameWithoutExtension(file) };
        }

        /// <summary>The file for a Resources path, trying each extension; names match ignoring case.</summary>
        static string FindFile(string path, string[] extensions)
        {
            string dir = Folder;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir);
            foreach (string ext in extensions)
            {
                string f = Match(files, parts[parts.Length - 1] + ext);
                if (f != null) return f;
            }
            return null;
        }
        static string Match(string[] entries, string name)
        {
            foreach (string e in entries) if (Path.GetFileName(e) == name) return e;
            foreach (string e in entries) if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        /// <summary>Width and height from a PNG (IHDR) or JPEG (SOF) header; 0x0 when unreadable.</summary>
        static void ImageSize(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return;
            }
            int i = 2;
            while (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length)
            {
                if (b[i] != 0xFF) return;
                int marker = b[i + 1];
                int len = (b[i + 2] << 8) | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (b[i + 5] << 8) | b[i + 6];
                    w = (b[i + 7] << 8) | b[i + 8];
                    return;
                }
                i += 2 + len;
            }
        }
    }
}
