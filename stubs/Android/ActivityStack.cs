// Stand-in for the phone's activity manager: starts activities from intents (with ClearTop and
// SingleTop as Android treats them), keeps their back stack and delivers the back button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    public static class ActivityStack
    {
        static readonly List<Activity> activities = new List<Activity>();

        public static IReadOnlyList<Activity> Activities => activities.ToList();

        public static Activity Top => activities.LastOrDefault();

        /// <summary>
        /// Opens the app as the launcher or a tapped link does: the activity marked MainLauncher in
        /// the app's assembly, with the link as its intent's data.
        /// </summary>
        public static void Launch(Assembly app, string link = null)
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Application.Context, launcher);
            if (link != null)
                intent.Data = Net.Uri.Parse(link);
            Start(intent);
        }

        public static void Start(Intent intent)
        {
            var type = intent.ComponentType;
            var existing = activities.LastOrDefault(a => a.GetType() == type);
            if (existing != null && intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                foreach (var above in activities.Skip(activities.IndexOf(existing) + 1).ToList())
                    above.Finish();
            }

            var singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop)
                || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == Content.PM.LaunchMode.SingleTop;
            if (existing != null && existing == Top && singleTop)
            {
                existing.PerformNewIntent(intent);
                return;
            }
            if (existing != null && intent.Flags.HasFlag(ActivityFlags.ClearTop))
                existing.Finish();

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activities.Add(activity);
            Phone.CurrentActivity = activity;
            activity.PerformCreate(null);
        }

        /// <summary>The phone's back button goes to the activity on top.</summary>
        public static void Back() => Top?.OnBackPressed();

        internal static void Remove(Activity activity)
        {
            activities.Remove(activity);
            Phone.CurrentActivity = Top;
        }
    }
}
