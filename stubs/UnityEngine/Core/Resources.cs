// Stand-in for UnityEngine's Resources and TextAsset (engine stand-in; not Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// Loads files under Resources.Root by path without extension: .txt/.json/.bytes/... give a TextAsset,
    /// .png/.jpg a Texture2D (or Sprite). A path with no usable file gives a blank object of the asked
    /// type (a GameObject asks, or an untyped load, give a placeholder prefab outside the scene).
    /// The same path and type give the same object until UnloadAsset or EngineLoop.Reset.
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };

        /// The Resources folder: env GAME_RESOURCES, else "src/Resources" found walking up from the working dir.
        public static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    s_Root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                    for (string dir = Directory.GetCurrentDirectory(); s_Root == null && dir != null; dir = Path.GetDirectoryName(dir))
                        if (Directory.Exists(Path.Combine(dir, "src", "Resources")))
                            s_Root = Path.Combine(dir, "src", "Resources");
                    if (s_Root == null)
                        s_Root = Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
                }
                return s_Root;
            }
            set { s_Root = value; }
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null)
                return cached;
            Object o = LoadFile(path, systemTypeInstance);
            // A path with no matching file gives a placeholder of the asked type here, and a
            // GameObject for an untyped load, unlike Unity, where Resources.Load returns null when
            // nothing is found.
            if (o == null)
            {
                Type t = systemTypeInstance == null || systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
                o = Placeholders.NewAsset(t);
            }
            if (o != null)
            {
                o.m_Name = Path.GetFileName(path);
                s_Cache[key] = o;
            }
            return o;
        }

        static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            string stem = Path.GetFileName(full);
            string[] files = Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem).ToArray();
            bool wantText = type == null || type == typeof(Object) || type == typeof(TextAsset);
            bool wantImage = type == null || type == typeof(Object) || type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite);
            foreach (string f in files)
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (wantText && s_TextExt.Contains(ext))
                    return new TextAsset(File.ReadAllBytes(f));
                if (wantImage && s_ImageExt.Contains(ext))
                {
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(f));
                    tex.name = stem;
                    return type == typeof(Sprite) ? SpriteFrom(tex) : tex;
                }
            }
            return null;
        }

        /// Sprite.Create(tex, full rect, centre pivot) when the stand-in Sprite has it; else null.
        internal static Object SpriteFrom(Texture2D tex)
        {
            MethodInfo create = typeof(Sprite).GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null,
                new[] { typeof(Texture2D), typeof(Rect), typeof(Vector2) }, null);
            if (create == null)
                return null;
            return (Object)create.Invoke(null, new object[] { tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f) });
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in s_Cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray())
                s_Cache.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and returns at once, unlike Unity, which unloads assets that are no
            // longer referenced.
            return new AsyncOperation();
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }
    }
}
