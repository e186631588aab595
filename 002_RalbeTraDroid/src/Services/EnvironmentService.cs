/*
 * Applies Android look changes: it recolours the status bar and switches which launcher activity
 * alias is enabled, which changes the app icon. Both methods queue their work on the main thread
 * and return at once, so callers are not told when or whether the change took effect. The icon
 * switch reads and then updates the shared Settings.SetIconName, which tells the next call which
 * alias to turn off.
 */
using Android.Content;
using Android.OS;
using System;
using Xamarin.Forms;
using RalbeTra.Common;
using RalbeTra.Themes;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

namespace RalbeTra.Droid.Services
{
    public class EnvironmentService : IEnvironment
    {
        public void SetStatusBarColor(Color color, bool darkStatusBarTint)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Below API 21 the window has no status bar colour call, so the queued work does
                // nothing there.
                if ((int)Build.VERSION.SdkInt < 21)
                {
                    return;
                }

                var window = Xamarin.Essentials.Platform.CurrentActivity.Window;

                // The colour set below only shows if the window draws the system bar backgrounds
                // itself and translucency is off.
                window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);

                //clear FLAG_TRANSLUCENT_STATUS flag:
                window.ClearFlags(Android.Views.WindowManagerFlags.TranslucentStatus);

                window.SetStatusBarColor(color.ToAndroid());

                // The light-status-bar flag, which makes the bar's text and icons dark, exists
                // only from API 23. Passing false writes 0, which clears every visibility flag.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    //set status text dark
                    Android.Views.StatusBarVisibility statusBarVisibility =
                    (Android.Views.StatusBarVisibility)(Android.Views.SystemUiFlags.LightStatusBar);

                    window.DecorView.SystemUiVisibility = darkStatusBarTint ?
                     statusBarVisibility : (Android.Views.StatusBarVisibility)0;
                }
            });
        }

        public void ChangeIcon(string iconName)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (string.IsNullOrEmpty(iconName))
                        return;

                    var myActivity = Xamarin.Essentials.Platform.CurrentActivity;
                    // Aliases are named after the icon, so an icon "Blue" maps to
                    // msl.android.Blue. The alias that is on now is built from the stored setting.
                    var aliasName = $"msl.android.{iconName}";
                    var activeAlias = $"msl.android.{Settings.SetIconName}";
                    var packageName = myActivity.PackageName;
                    var component = new ComponentName(packageName, aliasName);
                    var componentOff = new ComponentName(packageName, activeAlias);

                    myActivity.PackageManager.SetComponentEnabledSetting(
                                                                         component,
                                                                         Android.Content.PM.ComponentEnabledState.Enabled,
                                                                         Android.Content.PM.ComponentEnableOption.DontKillApp);

                    // When the requested icon is already the active one, both names match, so the
                    // alias is only enabled and never turned off again.
                    if (aliasName != activeAlias)
                    {
                        myActivity.PackageManager.SetComponentEnabledSetting(
                                                                             componentOff,
                                                                             Android.Content.PM.ComponentEnabledState.Disabled,
                                                                             Android.Content.PM.ComponentEnableOption.DontKillApp);
                    }

                    Settings.SetIconName = iconName;
                }
                catch (Exception ex)
                {
                }
            });
        }
    }
}
