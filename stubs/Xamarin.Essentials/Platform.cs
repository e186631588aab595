// Stand-in for Xamarin.Essentials.Platform (Android): Init with the activity and the activity on screen.
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity => Phone.CurrentActivity;

        /// <summary>The bundle is the activity's saved state; it is typed object until Android.OS.Bundle exists.</summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            if (activity != null)
                Phone.CurrentActivity = activity;
        }
    }
}
