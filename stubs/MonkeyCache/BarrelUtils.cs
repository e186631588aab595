// Stand-in for MonkeyCache's BarrelUtils.
using System;
using System.IO;

namespace MonkeyCache
{
    public static class BarrelUtils
    {
        private static volatile string baseCachePath;

        /// <summary>
        /// Sets the folder under which each application's barrel keeps its entries (in a sub-folder
        /// named after Barrel.ApplicationId). Setting it again moves later operations to the new folder.
        /// </summary>
        public static void SetBaseCachePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("The base cache path must not be empty.", nameof(path));
            }

            baseCachePath = path;
        }

        /// <summary>The base path set, or the user's local application data folder.</summary>
        internal static string BaseCachePath =>
            baseCachePath ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        internal static string GetBasePath(string applicationId)
        {
            if (string.IsNullOrWhiteSpace(applicationId))
            {
                throw new InvalidOperationException("Barrel.ApplicationId must be set before the barrel is used.");
            }

            return Path.Combine(BaseCachePath, applicationId);
        }
    }
}
