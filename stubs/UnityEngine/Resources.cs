// Plain stand-in for Unity's Resources, reading the folder "Resources" beside the running assembly:
// TextAssets from .txt/.json/.xml/.bytes/.csv files, GameObjects from .prefab views (PrefabView),
// ScriptableObjects from .asset files, and a blank placeholder for art with no file. Paths are
// matched case-insensitively with "/" or "\" separators. Nothing is ever unloaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Text or binary data loaded from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    /// <summary>An asynchronous Resources load: the asset is read at once and isDone at the next frame.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset
        {
            get { return loaded; }
        }
    }

    /// <summary>Loads assets from the Resources folder beside the running assembly.</summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        private static Dictionary<string, List<string>> index;
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
        }

        internal static void Reset()
        {
            index = null;
            cache.Clear();
        }

        /// <summary>Lower-case path without extension, "/" separated, to the files found there.</summary>
        private static Dictionary<string, List<string>> Index
        {
            get
            {
                if (index == null)
                {
                    index = new Dictionary<string, List<string>>();
                    string root = Root;
                    if (Directory.Exists(root))
                    {
                        foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                        {
                            string rel = file.Substring(root.Length).TrimStart('/', '\\');
                            string ext = Path.GetExtension(rel);
                            string key = Normalize(rel.Substring(0, rel.Length - ext.Length));
                            List<string> files;
                            if (!index.TryGetValue(key, out files))
                            {
                                index[key] = files = new List<string>();
                            }
                            files.Add(file);
                        }
                    }
                }
                return index;
            }
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        private static string FileWith(string key, params string[] extensions)
        {
            List<string> files;
            if (!Index.TryGetValue(key, out files))
            {
                return null;
            }
            foreach (string ext in extensions)
            {
                foreach (string f in files)
                {
                    if (string.Equals(Path.GetExtension(f), ext, StringComparison.OrdinalIgnoreCase))
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>The asset at the path as that type; a placeholder for art with no file; null for missing data.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string key = Normalize(path);
            Object found = LoadFile(key, type);
            if (found != null || Index.ContainsKey(key))
            {
                return found;
            }
            // For a path with no file, art types get a blank placeholder in this stub, cached per
            // path and type. Unity's Resources.Load returns null when nothing is found. Data types
            // still give null here.
            return Placeholder(key, type, LastSegment(path.Replace('\\', '/').Trim('/')));
        }

        /// <summary>The asset from a file at the key that fits the type, or null.</summary>
        private static Object LoadFile(string key, Type type)
        {
            bool wantsObject = type == typeof(Object);
            if (wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string prefab = FileWith(key, ".prefab");
                if (prefab != null)
                {
                    GameObject go = (GameObject)Cached(key + "|prefab", () => PrefabView.Build(prefab));
                    if (go == null || wantsObject || type == typeof(GameObject))
                    {
                        return go;
                    }
                    return go.GetComponent(type);
                }
            }
            if (wantsObject || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string asset = FileWith(key, ".asset");
                if (asset != null)
                {
                    Object so = Cached(key + "|asset", () => PrefabView.BuildAsset(asset, type));
                    return type.IsInstanceOfType(so) ? so : null;
                }
            }
            if (wantsObject || type == typeof(TextAsset))
            {
                string text = FileWith(key, TextExtensions);
                if (text != null)
                {
                    return Cached(key + "|text", () => new TextAsset(File.ReadAllBytes(text)) { name = Path.GetFileNameWithoutExtension(text) });
                }
            }
            return null;
        }

        /// <summary>A blank asset named after the last path segment, the same one for each path and type.</summary>
        internal static Object Placeholder(string key, Type type, string name)
        {
            // The game keeps its pictures under Image/; untyped, Unity gives the texture there.
            if (type == typeof(Object) && key.StartsWith("image/", StringComparison.Ordinal))
            {
                type = typeof(Texture2D);
            }
            if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Cached(key + "|placeholder", () => NewAssetObject(name));
                if (!typeof(Component).IsAssignableFrom(type))
                {
                    return go;
                }
                Component c = go.GetComponent(type);
                if (c == null && !type.IsAbstract)
                {
                    EngineLoop.buildingAssets++;
                    try
                    {
                        c = go.AddComponent(type);
                    }
                    finally
                    {
                        EngineLoop.buildingAssets--;
                    }
                }
                return c;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            return Cached(key + "|" + type.FullName, () =>
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            });
        }

        private static GameObject NewAssetObject(string name)
        {
            EngineLoop.buildingAssets++;
            try
            {
                return new GameObject(name);
            }
            finally
            {
                EngineLoop.buildingAssets--;
            }
        }

        private static Object Cached(string cacheKey, Func<Object> create)
        {
            Object o;
            if (!cache.TryGetValue(cacheKey, out o) || o == null)
            {
                o = create();
                cache[cacheKey] = o;
            }
            return o;
        }

        private static string LastSegment(string key)
        {
            int slash = key.LastIndexOf('/');
            return slash < 0 ? key : key.Substring(slash + 1);
        }

        /// <summary>The assets of type T from the files under the folder (subfolders too); empty when none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Normalize(path);
            List<string> keys = new List<string>();
            foreach (string key in Index.Keys)
            {
                if (key == folder || folder.Length == 0 || key.StartsWith(folder + "/", StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            keys.Sort(StringComparer.Ordinal);
            List<T> result = new List<T>();
            foreach (string key in keys)
            {
                T asset = LoadFile(key, typeof(T)) as T;
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        private static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest { loaded = Load(path, type) };
            EngineLoop.pendingOperations.Add(request);
            return request;
        }

        /// <summary>Nothing is unloaded; the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
