// Stand-in for Unity's platform services the scripts call: Time, Input (a touch the host presses and
// lifts), Application, PlayerPrefs (kept in the file named by GAME_PREFS), Debug (printed lines),
// Resources (what the host registered), JsonUtility (handed on to Newtonsoft.Json), WWW (reads a file),
// Analytics (printed events) and SceneManager (the host's scenes by build index).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = 1f / 60f;
        /// <summary>
        /// Unity's realtimeSinceStartup keeps counting real seconds apart from the game clock; here
        /// it is the same simulated time as time.
        /// </summary>
        public static float realtimeSinceStartup => time;

        internal static void Advance()
        {
            // Unlike Unity, where deltaTime is the measured frame time, each step here is exactly
            // 1/targetFrameRate seconds, or 1/60 while the rate is left at -1.
            deltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 1f / 60f;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static bool _down;

        public static bool anyKey => _down;
        public static int touchCount => _down ? 1 : 0;
        public static Touch[] touches => _down ? new[] { new Touch { position = mousePosition } } : new Touch[0];
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: a touch held down at the screen point, or lifted.</summary>
        public static void SetTouch(bool down, Vector2 screenPosition)
        {
            _down = down;
            mousePosition = screenPosition;
        }

        internal static void Reset() => SetTouch(false, Vector2.zero);
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
    }

    /// <summary>Keeps its values in the JSON file named by GAME_PREFS, or in memory when unset.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath => Environment.GetEnvironmentVariable("GAME_PREFS");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    var path = FilePath;
                    _values = !string.IsNullOrEmpty(path) && File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void Save()
        {
            var path = FilePath;
            if (!string.IsNullOrEmpty(path))
            {
                File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set writes the file at once when GAME_PREFS names one, where Unity keeps
            // changes in memory until Save or quit.
            Save();
        }

        internal static void Reset() => _values = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>What a Unity build holds in its Resources folders: here, what the host registered.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => _assets[path] = asset;

        public static T Load<T>(string path) where T : Object => _assets.TryGetValue(path, out var asset) ? asset as T : null;

        internal static void Reset() => _assets.Clear();
    }

    /// <summary>Public fields to and from JSON, as Unity's JsonUtility, through Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnlyResolver()
        };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, _settings);

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, _settings);

        private class FieldsOnlyResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            /// <summary>
            /// Only public instance fields are read and written, so private fields marked
            /// SerializeField, which Unity's JsonUtility includes, are skipped here.
            /// </summary>
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType) =>
                new List<System.Reflection.MemberInfo>(objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        }
    }

    /// <summary>Reads the file at the url at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            // Unity's WWW downloads in the background; here the text is read in the constructor
            // and is empty when no file exists at the path.
            text = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public bool isDone => true;

        public string text { get; }
    }

    /// <summary>
    /// Unity's AsyncOperation has isDone, progress and completed; this one has none of them, so a
    /// caller has nothing to wait on.
    /// </summary>
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics: " + customEventName);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene's objects with the registered scene's at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestSceneLoad(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
