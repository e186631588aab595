// Stand-in for Xamarin.Essentials.Preferences: string values kept in preferences.json in the phone's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();
        static Dictionary<string, string> values;
        static string loadedPath;
        static DateTime loadedStamp;

        static string FilePath => Path.Combine(Phone.DataDirectory, "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        /// <summary>A null value removes the key, so later reads give their default.</summary>
        public static void Set(string key, string value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                var current = Load();
                if (value == null)
                {
                    if (!current.Remove(key))
                        return;
                }
                else
                {
                    current[key] = value;
                }
                Save(current);
            }
        }

        // The file is read again whenever the storage folder changes or the file was written by someone else.
        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            var stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (values != null && path == loadedPath && stamp == loadedStamp)
                return values;

            var loaded = new Dictionary<string, string>();
            if (stamp != DateTime.MinValue)
            {
                try
                {
                    loaded = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? loaded;
                }
                catch (JsonException)
                {
                    // A damaged file reads as empty preferences, as a fresh install would.
                }
            }
            values = loaded;
            loadedPath = path;
            loadedStamp = stamp;
            return values;
        }

        static void Save(Dictionary<string, string> current)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(current, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, path, true);
            values = current;
            loadedPath = path;
            loadedStamp = File.GetLastWriteTimeUtc(path);
        }
    }
}
