// Stand-in for the Unity engine: Debug, Input, Screen, Application, PlayerPrefs, JsonUtility and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false here, whereas Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Host.Output(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Goes through Log at the same level as an ordinary message, whereas Unity logs it as an
        /// error.
        /// </summary>
        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception exception)
        {
            var lines = new List<string> { exception.GetType().Name + ": " + exception.Message };
            foreach (string line in (exception.StackTrace ?? "").Split('\n'))
            {
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
                {
                    lines.Add(line.TrimEnd('\r'));
                }
            }
            Log(string.Join("\n", lines));
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Only the name Fire1 is known, and it reads as pressed while Host.tapNow is set. Any
        /// other name gives false here, whereas Unity throws an ArgumentException for a button that
        /// is not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && Host.tapNow;
        }
    }

    public static class Screen
    {
        private static int[] size;

        public static int width
        {
            get { return Size()[0]; }
        }

        public static int height
        {
            get { return Size()[1]; }
        }

        /// <summary>
        /// The size is read once from UNITY_SCREEN, in the form 720x1280 (which is also the
        /// default), and then cached. Width and height never change after that, unlike Unity, which
        /// reports the current screen size.
        /// </summary>
        private static int[] Size()
        {
            if (size == null)
            {
                string[] parts = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? "720x1280").Split('x');
                size = new[] { int.Parse(parts[0]), int.Parse(parts[1]) };
            }
            return size;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown,
        Hugarian = Hungarian
    }

    public static class Application
    {
        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Setting("UNITY_DATA_PATH", "save"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Assets.Root; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                return Enum.TryParse(Setting("UNITY_LANGUAGE", "English"), true, out lang) ? lang : SystemLanguage.Unknown;
            }
        }

        public static string version
        {
            get { return Setting("UNITY_VERSION", "1.0"); }
        }

        public static string identifier
        {
            get { return Setting("UNITY_IDENTIFIER", "com.example.stickgame"); }
        }

        public static string productName
        {
            get { return Setting("UNITY_PRODUCT_NAME", "Stick"); }
        }

        /// <summary>
        /// Only logs the URL and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        private static string Get(string key, char kind)
        {
            if (values == null)
            {
                Load();
            }
            string v;
            return values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        }

        /// <summary>
        /// Every Set writes the whole file at once. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        private static void Set(string key, char kind, string value)
        {
            if (values == null)
            {
                Load();
            }
            values[key] = kind + ":" + value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static bool HasKey(string key)
        {
            if (values == null)
            {
                Load();
            }
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (HasKey(key))
            {
                values.Remove(key);
                Save();
            }
        }

        public static void Save()
        {
            if (values != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)Read(doc.RootElement, typeof(T));
            }
        }

        private static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (t == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Read(item, element));
                }
                if (!t.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object obj = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                JsonElement v;
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && e.TryGetProperty(f.Name, out v))
                {
                    f.SetValue(obj, Read(v, f.FieldType));
                }
            }
            return obj;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; private set; }

        public int buildIndex { get; private set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.pendingOp = new AsyncOperation();
            Host.pendingOpScene = sceneBuildIndex;
            return Host.pendingOp;
        }

        public static Scene GetActiveScene()
        {
            return Host.activeScene;
        }
    }
}
