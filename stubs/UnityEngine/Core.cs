// Stand-in for the Unity engine's services: Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, assets, yields and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; internal set; }

        /// <summary>
        /// Unlike Unity, dt is not capped by a maximum delta time.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message?.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Log("Error: " + message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            // The path is UNITY_DATA_PATH or a .unity-data folder in the home directory, not a
            // per-app folder, and the folder is created on every read.
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Nothing is opened; the URL is logged and focus lost and pause are broadcast as leaving
        /// the app would, with no later resume.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            Engine.Broadcast("OnApplicationFocus", false);
            Engine.Broadcast("OnApplicationPause", true);
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// -2 is Unity's SleepTimeout.SystemSetting, which this stub doesn't define.
        /// </summary>
        public static int sleepTimeout = -2;

        public static int width
        {
            get { return Size(0, 720); }
        }

        public static int height
        {
            get { return Size(1, 1280); }
        }

        private static int Size(int index, int fallback)
        {
            // The size comes from the environment, not a display: UNITY_SCREEN=1080x1920 gives
            // 1080 by 1920. A value without exactly one x, or a side that isn't an integer, falls
            // back to 720 by 1280 for that side.
            string[] parts = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? string.Empty).Split('x');
            return parts.Length == 2 && int.TryParse(parts[index], out int value) ? value : fallback;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.KeysDown.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private static bool _loaded;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Load()
        {
            _loaded = true;
            _values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string[] parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2))
                {
                    _values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                }
            }
        }

        private static string Get(string key)
        {
            if (!_loaded)
            {
                Load();
            }
            return _values.TryGetValue(key, out string value) ? value : null;
        }

        private static void Set(string key, object value)
        {
            Get(key);
            _values[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            // Each set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            File.WriteAllLines(FilePath, _values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(Get(key), out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static void Clear()
        {
            _cache.Clear();
        }

        public static Object Load(string path)
        {
            if (_cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            Object asset = Engine.LoadPrefab(path);
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = asset == null && Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file != null)
            {
                // A .png gives an empty Sprite with no image data, and any other file is read as a
                // TextAsset.
                asset = Path.GetExtension(file) == ".png"
                    ? new Sprite()
                    : (Object)new TextAsset(File.ReadAllText(file));
                asset.name = Path.GetFileName(path);
            }
            return _cache[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;
        internal float Until;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            Predicate = predicate;
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
