// Stand-in for Android.App: activities with their lifecycle, the attributes that declare them,
// the application context and the notification manager.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public Views.Window Window { get; } = new Views.Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void StartActivity(Intent intent) => ActivityStack.Start(intent);

        /// <summary>
        /// The activity leaves the stack at once with no destroy callback, unlike Android, where
        /// finishing is deferred.
        /// </summary>
        public virtual void Finish() => ActivityStack.Remove(this);

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformNewIntent(Intent intent)
        {
            // This stub replaces Intent before OnNewIntent runs, unlike Android, where Intent
            // keeps the launching intent until the activity sets it.
            Intent = intent;
            OnNewIntent(intent);
        }
    }

    public class Service : Context
    {
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class NotificationManager
    {
        /// <summary>Clears every notification the app shows in the phone's notification shade.</summary>
        public void CancelAll() => Phone.Report("notifications cleared");
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool Exported { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
    }
}
