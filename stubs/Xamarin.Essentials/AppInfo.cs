// Stand-in for Xamarin.Essentials.AppInfo: the installed app's package name, version and the phone's theme.
using System.Reflection;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public static class AppInfo
    {
        public static string PackageName => Phone.CurrentActivity?.PackageName ?? "uk.ralbetra.app";

        /// <summary>The version of the app's Android head (the assembly of the activity on screen).</summary>
        public static string VersionString
        {
            get
            {
                var assembly = Phone.CurrentActivity?.GetType().Assembly ?? Assembly.GetEntryAssembly();
                var informational = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                if (!string.IsNullOrEmpty(informational))
                {
                    var metadata = informational.IndexOf('+');
                    return metadata >= 0 ? informational.Substring(0, metadata) : informational;
                }
                var version = assembly?.GetName().Version;
                return version == null ? "1.0.0" : version.ToString(3);
            }
        }

        /// <summary>The phone runs in light mode.</summary>
        public static AppTheme RequestedTheme => AppTheme.Light;
    }
}
