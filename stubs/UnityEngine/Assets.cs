// Stand-in for the Unity engine: Resources, AssetBundle, TextAsset and the view files (assets/) that hold prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public TextAsset()
        {
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Assets.Load(Path.Combine(Assets.Root, "Resources"), path, typeof(T));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            Assets.Forget(assetToUnload);
        }
    }

    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Open(Path.GetFullPath(path), Path.GetFileName(path.TrimEnd('/', '\\')));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            string dir = Path.Combine(Path.GetTempPath(), "unity-bundles", Guid.NewGuid().ToString("N"));
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(binary)))
                {
                    zip.ExtractToDirectory(dir);
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            string[] dirs = Directory.GetDirectories(dir);
            if (Directory.GetFiles(dir).Length == 0 && dirs.Length == 1)
            {
                dir = dirs[0];
            }
            return Open(dir, Path.GetFileName(dir));
        }

        private static AssetBundle Open(string folder, string name)
        {
            if (loaded.Exists(b => b.folder == folder))
            {
                Debug.LogError("The AssetBundle '" + folder + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { folder = folder, name = name };
            loaded.Add(bundle);
            return bundle;
        }

        internal static void UnloadAll()
        {
            loaded.Clear();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Assets.Load(folder, Path.GetFileName(name), typeof(T));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            Assets.Forget(folder, unloadAllLoadedObjects);
            destroyed = true;
        }
    }

    internal static class Assets
    {
        private const string ViewExtension = ".view.json";
        private static string root;
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.Ordinal);
        private static Dictionary<string, Type> componentTypes;

        internal static string Root
        {
            get { return root ?? (root = FindRoot()); }
        }

        private static string FindRoot()
        {
            string set = Environment.GetEnvironmentVariable("UNITY_ASSETS");
            if (!string.IsNullOrEmpty(set))
            {
                return Path.GetFullPath(set);
            }
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "assets");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            return Path.GetFullPath("assets");
        }

        internal static void Clear()
        {
            cache.Clear();
            AssetBundle.UnloadAll();
        }

        internal static void Forget(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(cache))
            {
                if (ReferenceEquals(pair.Value, asset))
                {
                    cache.Remove(pair.Key);
                }
            }
        }

        internal static void Forget(string folder, bool destroy)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(cache))
            {
                if (pair.Key.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                {
                    cache.Remove(pair.Key);
                    if (destroy)
                    {
                        pair.Value.destroyed = true;
                    }
                }
            }
        }

        private static string Key(string file)
        {
            string name = Path.GetFileName(file);
            return name.EndsWith(ViewExtension, StringComparison.OrdinalIgnoreCase)
                ? name.Substring(0, name.Length - ViewExtension.Length)
                : Path.GetFileNameWithoutExtension(name);
        }

        internal static Object Load(string folder, string path, Type type)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                string key = Key(file);
                if ((string.Equals(key, name, StringComparison.OrdinalIgnoreCase) || string.Equals(key, Key(name), StringComparison.OrdinalIgnoreCase))
                    && Fits(file, type))
                {
                    return Create(file, key, type);
                }
            }
            return null;
        }

        private static bool Fits(string file, Type type)
        {
            string ext = file.EndsWith(ViewExtension, StringComparison.OrdinalIgnoreCase) ? ViewExtension : Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(Object))
            {
                return true;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return ext == ViewExtension;
            }
            if (type == typeof(TextAsset))
            {
                return ext != ViewExtension;
            }
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type))
            {
                return ext == ".png";
            }
            if (type == typeof(Material))
            {
                return ext == ".mat";
            }
            if (type == typeof(AudioClip))
            {
                return ext == ".wav";
            }
            return false;
        }

        private static Object Create(string file, string name, Type type)
        {
            if (type == typeof(Object))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                type = file.EndsWith(ViewExtension, StringComparison.OrdinalIgnoreCase) ? typeof(GameObject)
                    : ext == ".png" ? typeof(Texture2D) : ext == ".mat" ? typeof(Material) : ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject view = LoadView(file);
                return view == null ? null : view.GetComponent(type);
            }
            string cacheKey = file + "|" + type.Name;
            Object asset;
            if (cache.TryGetValue(cacheKey, out asset))
            {
                return asset;
            }
            if (type == typeof(GameObject))
            {
                return LoadView(file);
            }
            byte[] data = File.ReadAllBytes(file);
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset { data = data };
            }
            else if (type == typeof(Sprite))
            {
                asset = Sprite.Placeholder(name, data);
            }
            else if (typeof(Texture).IsAssignableFrom(type))
            {
                asset = Texture2D.Placeholder(name, data);
            }
            else if (type == typeof(Material))
            {
                asset = Material.Placeholder(name);
            }
            else
            {
                float length;
                asset = AudioClip.Placeholder(name, float.TryParse(Encoding.UTF8.GetString(data).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out length) ? length : 0.5f);
            }
            asset.name = name;
            cache[cacheKey] = asset;
            return asset;
        }

        internal static GameObject LoadView(string file)
        {
            Object cached;
            if (cache.TryGetValue(file + "|GameObject", out cached))
            {
                return (GameObject)cached;
            }
            if (!File.Exists(file))
            {
                return null;
            }
            GameObject root;
            Host.assetMode++;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    var fields = new List<KeyValuePair<Component, JsonElement>>();
                    root = Build(doc.RootElement, false, fields);
                    foreach (var pair in fields)
                    {
                        Apply(pair.Key, pair.Value, root);
                    }
                }
            }
            finally
            {
                Host.assetMode--;
            }
            cache[file + "|GameObject"] = root;
            return root;
        }

        private static GameObject Build(JsonElement e, bool rect, List<KeyValuePair<Component, JsonElement>> fields)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            if (e.TryGetProperty("active", out v))
            {
                go.activeFlag = v.GetBoolean();
            }
            if (e.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = v.GetInt32();
            }
            if (rect)
            {
                go.ToRectTransform();
            }
            if (e.TryGetProperty("components", out v))
            {
                var listed = new HashSet<Component>();
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("View " + go.name + ": unknown component type " + typeName);
                        continue;
                    }
                    Component existing = go.GetComponent(type);
                    Component comp = existing != null && existing.GetType() == type && !listed.Contains(existing) ? existing : go.AddComponent(type);
                    listed.Add(comp);
                    fields.Add(new KeyValuePair<Component, JsonElement>(comp, c));
                }
            }
            if (e.TryGetProperty("position", out v))
            {
                go.tr.localPos = (Vector3)Convert(v, typeof(Vector3), null);
            }
            if (e.TryGetProperty("rotation", out v))
            {
                go.tr.localRot = (Quaternion)Convert(v, typeof(Quaternion), null);
            }
            if (e.TryGetProperty("scale", out v))
            {
                go.tr.localScl = (Vector3)Convert(v, typeof(Vector3), null);
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Build(c, go.tr is RectTransform, fields).tr.Attach(go.tr);
                }
            }
            return go;
        }

        private static Type FindType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                var assemblies = new List<Assembly> { typeof(GameObject).Assembly };
                foreach (string extra in new[] { "Assembly-CSharp", "Plugins" })
                {
                    try
                    {
                        assemblies.Add(Assembly.Load(extra));
                    }
                    catch (IOException)
                    {
                    }
                }
                foreach (Assembly a in assemblies)
                {
                    foreach (Type t in a.GetTypes())
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            componentTypes.TryAdd(t.FullName, t);
                            componentTypes.TryAdd(t.Name, t);
                        }
                    }
                }
            }
            Type found;
            return componentTypes.TryGetValue(name, out found) ? found : null;
        }

        private static void Apply(Component c, JsonElement e, GameObject root)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                bool set = false;
                for (Type t = c.GetType(); t != null && !set; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    FieldInfo f = t.GetField(p.Name, flags);
                    PropertyInfo prop = f == null ? t.GetProperty(p.Name, flags) : null;
                    if (f != null)
                    {
                        f.SetValue(c, Convert(p.Value, f.FieldType, root));
                        set = true;
                    }
                    else if (prop != null && prop.CanWrite)
                    {
                        prop.SetValue(c, Convert(p.Value, prop.PropertyType, root));
                        set = true;
                    }
                }
                if (!set)
                {
                    Debug.LogError("View " + root.name + ": " + c.GetType().Name + " has no member " + p.Name);
                }
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (v.ValueKind == JsonValueKind.String)
            {
                string s = v.GetString();
                if (s.StartsWith("@") && root != null && (typeof(Object).IsAssignableFrom(t) || t.IsInterface))
                {
                    Transform target = s.Length == 1 ? root.tr : root.tr.Find(s.Substring(1));
                    if (target == null)
                    {
                        Debug.LogError("View " + root.name + ": no object at " + s);
                        return null;
                    }
                    return t == typeof(GameObject) ? target.go : (object)target.go.GetComponent(t);
                }
                if (s.StartsWith("asset:") && typeof(Object).IsAssignableFrom(t))
                {
                    return Load(Root, s.Substring(6), t);
                }
                if (t.IsEnum)
                {
                    return Enum.Parse(t, s, true);
                }
                if (t != typeof(string) && t != typeof(object))
                {
                    return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                }
                return s;
            }
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
            {
                return v.GetBoolean();
            }
            if (v.ValueKind == JsonValueKind.Number)
            {
                if (t.IsEnum)
                {
                    return Enum.ToObject(t, v.GetInt64());
                }
                return t == typeof(string) ? v.GetRawText() : System.Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        list.Add(Convert(item, element, root));
                    }
                    if (!t.IsArray)
                    {
                        return list;
                    }
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                var n = new List<float>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    n.Add(item.GetSingle());
                }
                float Get(int i) => i < n.Count ? n[i] : 0f;
                if (t == typeof(Vector2))
                {
                    return new Vector2(Get(0), Get(1));
                }
                if (t == typeof(Vector3))
                {
                    return new Vector3(Get(0), Get(1), Get(2));
                }
                if (t == typeof(Quaternion))
                {
                    return n.Count == 4 ? new Quaternion(Get(0), Get(1), Get(2), Get(3)) : Quaternion.Euler(Get(0), Get(1), Get(2));
                }
                if (t == typeof(Color))
                {
                    return new Color(Get(0), Get(1), Get(2), n.Count > 3 ? Get(3) : 1f);
                }
                if (t == typeof(Rect))
                {
                    return new Rect(Get(0), Get(1), Get(2), Get(3));
                }
            }
            if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
            {
                object obj = Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null)
                    {
                        f.SetValue(obj, Convert(p.Value, f.FieldType, root));
                    }
                }
                return obj;
            }
            throw new FormatException("Cannot read " + v.GetRawText() + " as " + t.Name);
        }
    }
}
