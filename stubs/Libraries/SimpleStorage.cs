// Stand-in for PerpetualEngine SimpleStorage (not served here): named groups of key-value pairs, each kept
// as JSON in a file in the device's data folder so that a restart sees them.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Newtonsoft.Json;

namespace PerpetualEngine.Storage
{
    public class SimpleStorage
    {
        readonly string path;

        SimpleStorage(string group)
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimpleStorage", group + ".json");
        }

        /// <summary>On Android the groups live in the context's shared preferences; here in the data folder.</summary>
        public static void SetContext(Context context)
        {
        }

        public static SimpleStorage EditGroup(string groupName) => new SimpleStorage(groupName);

        Dictionary<string, string> Load() => File.Exists(path)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        /// <summary>The value stored under key, or defaultValue where there is none.</summary>
        public T Get<T>(string key, T defaultValue) =>
            Load().TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;

        public void Put<T>(string key, T value)
        {
            var values = Load();
            values[key] = JsonConvert.SerializeObject(value);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(values));
        }
    }
}
