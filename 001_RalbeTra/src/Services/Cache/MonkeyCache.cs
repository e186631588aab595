/*
 * Adapts the MonkeyCache SQLite barrel to the app's ICache interface. Entries are stored under the
 * app data directory, each with its own expiry, and every method delegates to the shared
 * Barrel.Current instance.
 */
using System;
using MonkeyCache.SQLite;
using Xamarin.Essentials;

namespace RalbeTra.Services.Cache
{
    public class MonkeyCache : ICache
    {
        public MonkeyCache()
        {
            try
            {
                global::MonkeyCache.BarrelUtils.SetBaseCachePath(FileSystem.AppDataDirectory);
            }
            catch (InvalidOperationException)
            {
                // throws if the cache path has already been set, which is not a problem
            }

            // Set the Application ID for the database
            Barrel.ApplicationId = "SMARTQOPERATOR";
        }

        /// <summary>
        /// Checks only that the key exists, not whether it has expired. Callers that care about
        /// staleness must call IsExpired first, as the content service does before reading.
        /// </summary>
        public T Get<T>(string key, T defaultValue = default)
        {
            // Either return the cached object
            if (Barrel.Current.Exists(key))
            {
                return Barrel.Current.Get<T>(key);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// expireIn is a span of time counted from the moment of the add.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            Barrel.Current.Add(key, data, expireIn);
        }

        public void Empty(params string[] key)
        {
            Barrel.Current.Empty(key);
        }

        public void EmptyAll()
        {
            Barrel.Current.EmptyAll();
        }

        public void EmptyExpired()
        {
            Barrel.Current.EmptyExpired();
        }

        public bool IsExpired(string key)
        {
            return Barrel.Current.IsExpired(key);
        }
    }
}
