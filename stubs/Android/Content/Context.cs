// Stand-in for Android.Content: contexts, intents and component names, and the package manager
// of Android.Content.PM that reports each component's enabled state.
using System;
using System.Linq;
using Android.Runtime;

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";

        /// <summary>
        /// This stub returns a fixed name; on Android this is the installed app's own package name.
        /// </summary>
        public virtual string PackageName => "uk.ralbetra.app";

        public PM.PackageManager PackageManager => PM.PackageManager.Instance;

        /// <summary>
        /// Here only the notification name gives a service, and a new one on each call; Android
        /// also returns its other system services by name.
        /// </summary>
        public object GetSystemService(string name) => name == NotificationService ? new App.NotificationManager() : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        ClearTop = 0x04000000
    }

    public class Intent
    {
        /// <summary>
        /// This stub ignores the context, whereas Android takes the package from it to build the
        /// intent's component.
        /// </summary>
        public Intent(Context context, Type type) => ComponentType = type;

        public Type ComponentType { get; }

        public ActivityFlags Flags { get; private set; }

        public Net.Uri Data { get; set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }
    }

    public class ComponentName
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public override string ToString() => PackageName + "/" + ClassName;
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum ComponentEnabledState { Default = 0, Enabled = 1, Disabled = 2 }

    [Flags]
    public enum ComponentEnableOption { DontKillApp = 1 }

    /// <summary>
    /// The phone's package manager: reports each component (such as a launcher alias) enabled or
    /// disabled; one the installed package's manifest does not declare is refused.
    /// </summary>
    public class PackageManager
    {
        internal static PackageManager Instance { get; } = new PackageManager();

        /// <summary>The android:name of every element of the installed package's manifest, read once.</summary>
        static readonly Lazy<string[]> declared = new Lazy<string[]>(() =>
            System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Descendants()
                .Select(e => (string)e.Attribute(System.Xml.Linq.XName.Get("name", "http://schemas.android.com/apk/res/android"))).ToArray());

        public void SetComponentEnabledSetting(ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags)
        {
            if (!declared.Value.Contains(componentName.ClassName))
                throw new ArgumentException($"The package declares no component {componentName.ClassName}.");
            Phone.Report($"component {componentName.ClassName} {newState.ToString().ToLowerInvariant()}");
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string value;

        Uri(string value) => this.value = value;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => value;
    }
}
