// Stand-in for Android.Content: contexts, intents and component names, and the package manager
// of Android.Content.PM that keeps each component's enabled state.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";

        public virtual string PackageName => "uk.ralbetra.app";

        public PM.PackageManager PackageManager => PM.PackageManager.Instance;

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
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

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

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, UiMode = 0x200, ScreenLayout = 0x100, SmallestScreenSize = 0x800 }

    public enum ComponentEnabledState { Default = 0, Enabled = 1, Disabled = 2 }

    [Flags]
    public enum ComponentEnableOption { DontKillApp = 1 }

    /// <summary>
    /// The phone's package manager: remembers which components (such as launcher aliases) are
    /// enabled and reports each change.
    /// </summary>
    public class PackageManager
    {
        internal static PackageManager Instance { get; } = new PackageManager();

        readonly Dictionary<string, ComponentEnabledState> states = new Dictionary<string, ComponentEnabledState>();

        public void SetComponentEnabledSetting(ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags)
        {
            lock (states)
                states[componentName.ClassName] = newState;
            Phone.Report($"component {componentName.ClassName} {newState.ToString().ToLowerInvariant()}");
        }

        public ComponentEnabledState GetComponentEnabledSetting(ComponentName componentName)
        {
            lock (states)
                return states.TryGetValue(componentName.ClassName, out var state) ? state : ComponentEnabledState.Default;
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
