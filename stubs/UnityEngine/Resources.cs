// Stand-in for the Unity engine's Resources (UnityEngine): assets from the folder Resources/ beside the program;
// as in the engine, a file name matches whatever its letter case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] s_Audio = { ".wav", ".ogg", ".mp3" };

        internal static void Register(string path, Object asset) => s_Cache[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (!s_Cache.TryGetValue(path, out var asset) || asset == null)
            {
                var dir = Path.GetDirectoryName(Path.Combine(Root, path));
                var file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                    : null;
                if (file == null) return null;
                asset = FromFile(file, type);
                if (asset == null) return null;
                s_Cache[path] = asset;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (typeof(Component).IsAssignableFrom(type) && asset is GameObject go) return go.GetComponent(type);
            return null;
        }

        static Object FromFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".json" && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                return JsonUtility.NewAsset(type, File.ReadAllText(file), name);
            // Only .xml, .txt and .json become a TextAsset in this stub, so another text file such
            // as .csv or .bytes loads as null, unlike Unity, which accepts those too.
            if (ext == ".xml" || ext == ".txt" || ext == ".json") return new TextAsset(name, File.ReadAllText(file));
            return s_Audio.Contains(ext) ? new AudioClip(name) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            var names = new SortedSet<string>(StringComparer.Ordinal);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    names.Add(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                }
            var prefix = path.TrimEnd('/') + "/";
            foreach (var k in s_Cache.Keys) if (k.StartsWith(prefix)) names.Add(k);
            return names.Select(Load<T>).Where(a => a != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { m_Load = () => Load<T>(path) };
    }
}
