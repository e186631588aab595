// Stand-in for MonkeyCache.SQLite's Barrel: entries are kept as JSON files instead of an SQLite table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace MonkeyCache.SQLite
{
    /// <summary>
    /// A key-value cache whose entries carry an expiry. Each entry is one JSON file under
    /// base cache path / ApplicationId holding the key, the expiry and the data serialised with
    /// Newtonsoft.Json. Expired entries stay until emptied.
    /// </summary>
    public class Barrel
    {
        private const string EntryExtension = ".json";

        private readonly object padlock = new object();

        private Barrel()
        {
        }

        /// <summary>Names the folder (below the base cache path) holding this app's entries.</summary>
        public static string ApplicationId { get; set; }

        public static Barrel Current { get; } = new Barrel();

        public bool Exists(string key)
        {
            lock (padlock)
            {
                return ReadEntry(key) != null;
            }
        }

        /// <summary>The stored data, even when expired; default when nothing is stored under the key.</summary>
        public T Get<T>(string key)
        {
            Entry entry;
            lock (padlock)
            {
                entry = ReadEntry(key);
            }

            return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Data);
        }

        /// <summary>Stores data under key, replacing what was there, expiring expireIn from now.</summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            CheckKey(key);
            var entry = new Entry
            {
                Key = key,
                ExpiresUtc = ExpiryFromNow(expireIn),
                Data = JsonConvert.SerializeObject(data),
            };

            lock (padlock)
            {
                var path = GetEntryPath(key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var temporaryPath = path + ".tmp";
                File.WriteAllText(temporaryPath, JsonConvert.SerializeObject(entry, Formatting.Indented));
                File.Move(temporaryPath, path, overwrite: true);
            }
        }

        /// <summary>True when the entry has expired or nothing is stored under the key.</summary>
        public bool IsExpired(string key)
        {
            lock (padlock)
            {
                var entry = ReadEntry(key);
                return entry == null || entry.ExpiresUtc <= DateTime.UtcNow;
            }
        }

        public void Empty(params string[] key)
        {
            lock (padlock)
            {
                foreach (var k in key ?? Array.Empty<string>())
                {
                    CheckKey(k);
                    var path = GetEntryPath(k);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
        }

        public void EmptyAll()
        {
            lock (padlock)
            {
                foreach (var path in EntryFiles())
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>Removes the expired entries (and any file that is no readable entry).</summary>
        public void EmptyExpired()
        {
            lock (padlock)
            {
                var now = DateTime.UtcNow;
                foreach (var path in EntryFiles())
                {
                    var entry = ReadEntryFile(path);
                    if (entry == null || entry.ExpiresUtc <= now)
                    {
                        File.Delete(path);
                    }
                }
            }
        }

        private static void CheckKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("The key must not be empty.", nameof(key));
            }
        }

        private static DateTime ExpiryFromNow(TimeSpan expireIn)
        {
            var now = DateTime.UtcNow;
            return expireIn >= DateTime.MaxValue - now ? DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc) : now.Add(expireIn);
        }

        private static IEnumerable<string> EntryFiles()
        {
            var directory = BarrelUtils.GetBasePath(ApplicationId);
            return Directory.Exists(directory)
                ? Directory.GetFiles(directory, "*" + EntryExtension)
                : Array.Empty<string>();
        }

        /// <summary>
        /// The entry's file: the key's UTF-8 bytes in hex (safe on any file system, case-insensitive
        /// ones included), or their SHA-256 in hex when that name would be too long.
        /// </summary>
        private static string GetEntryPath(string key)
        {
            var bytes = Encoding.UTF8.GetBytes(key);
            var name = bytes.Length <= 100
                ? Convert.ToHexStringLower(bytes)
                : "sha256-" + Convert.ToHexStringLower(SHA256.HashData(bytes));
            return Path.Combine(BarrelUtils.GetBasePath(ApplicationId), name + EntryExtension);
        }

        private static Entry ReadEntry(string key)
        {
            CheckKey(key);
            var entry = ReadEntryFile(GetEntryPath(key));
            return entry != null && entry.Key == key ? entry : null;
        }

        private static Entry ReadEntryFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                var entry = JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path));
                return entry?.Key == null || entry.Data == null ? null : entry;
            }
            catch (JsonException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        private sealed class Entry
        {
            public string Key { get; set; }

            public DateTime ExpiresUtc { get; set; }

            /// <summary>The data as JSON text.</summary>
            public string Data { get; set; }
        }
    }
}
