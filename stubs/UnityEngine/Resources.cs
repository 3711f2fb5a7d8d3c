// Stand-in for Unity's UnityEngine.Resources and TextAsset: text files from <output>/Resources/, blank placeholder assets for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads art types as cached blank assets for any path, even one with no file, where Unity's
    /// Load gives null for a missing asset; GameObjects and Components give null here even where
    /// Unity would load a prefab.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Blank = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Forget() { s_Blank.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return ReadText(file);
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            if (!IsBlankable(systemTypeInstance)) return null;
            return Blank(systemTypeInstance, path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        // one asset for each placeholder file in the folder
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return result.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string assetPath = path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file);
                // For TextAsset or a base type such as Object, every file in the folder comes back
                // as a TextAsset, where Unity would give each asset its own type.
                if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) result.Add(ReadText(file));
                else if (IsBlankable(systemTypeInstance)) result.Add(Blank(systemTypeInstance, assetPath));
            }
            return result.ToArray();
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == stem) return file;
            }
            return null;
        }

        static TextAsset ReadText(string file)
        {
            TextAsset t = new TextAsset(File.ReadAllBytes(file));
            t.name = Path.GetFileNameWithoutExtension(file);
            return t;
        }

        // art assets: not Components or GameObjects, and constructible
        internal static bool IsBlankable(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
                && type != typeof(Object) && !type.IsAbstract;
        }

        static Object Blank(Type type, string path)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!s_Blank.TryGetValue(key, out asset))
            {
                asset = Player.BlankAsset(type, Path.GetFileName(path));
                s_Blank[key] = asset;
            }
            return asset;
        }
    }
}
