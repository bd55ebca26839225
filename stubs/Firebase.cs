// Stand-in for Firebase Remote Config: reads the config from the JSON file named by FIREBASE_REMOTE_CONFIG instead of a server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public sealed class FirebaseRemoteConfig
    {
        private static FirebaseRemoteConfig _defaultInstance;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        private FirebaseRemoteConfig()
        {
        }

        public static FirebaseRemoteConfig DefaultInstance
        {
            get
            {
                if (_defaultInstance == null)
                {
                    _defaultInstance = new FirebaseRemoteConfig();
                }
                return _defaultInstance;
            }
        }

        public Task<bool> FetchAndActivateAsync()
        {
            string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
            if (string.IsNullOrEmpty(path))
            {
                return Task.FromException<bool>(new Exception("Remote config fetch failed: FIREBASE_REMOTE_CONFIG is not set."));
            }
            if (!File.Exists(path))
            {
                return Task.FromException<bool>(new Exception("Remote config fetch failed: file not found: " + path));
            }

            JObject root;
            try
            {
                using (var textReader = new StringReader(File.ReadAllText(path)))
                using (var jsonReader = new JsonTextReader(textReader))
                {
                    jsonReader.DateParseHandling = DateParseHandling.None;
                    root = JObject.Load(jsonReader);
                }
            }
            catch (Exception e)
            {
                return Task.FromException<bool>(new Exception("Remote config fetch failed: cannot parse " + path + ": " + e.Message));
            }

            _values.Clear();
            foreach (var property in root.Properties())
            {
                var token = property.Value;
                _values[property.Name] = token.Type == JTokenType.String
                    ? (string)token
                    : token.ToString(Formatting.None);
            }
            // Success always gives true here. Firebase gives false when the fetched config had
            // already been activated.
            return Task.FromResult(true);
        }

        public ConfigValue GetValue(string key)
        {
            string value;
            if (key != null && _values.TryGetValue(key, out value))
            {
                return new ConfigValue(value);
            }
            return new ConfigValue("");
        }

        public IEnumerable<string> GetKeysByPrefix(string prefix)
        {
            var keys = new List<string>();
            foreach (var key in _values.Keys)
            {
                if (string.IsNullOrEmpty(prefix) || key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            keys.Sort(StringComparer.Ordinal);
            return keys;
        }

        internal static void Reset()
        {
            _defaultInstance = null;
        }
    }

    public struct ConfigValue
    {
        private readonly string _value;

        internal ConfigValue(string value)
        {
            _value = value;
        }

        public string StringValue => _value ?? "";

        public double DoubleValue
        {
            get
            {
                double result;
                return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public long LongValue
        {
            get
            {
                long result;
                return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public bool BooleanValue
        {
            get
            {
                string text = StringValue.Trim();
                return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || text == "1";
            }
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static void ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            if (task.IsCompleted)
            {
                UnityEngine.Engine.Post(() => continuation(task));
            }
            else
            {
                task.ContinueWith(t => UnityEngine.Engine.Post(() => continuation(task)), TaskScheduler.Default);
            }
        }
    }
}
