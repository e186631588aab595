/*
 * Launcher activity that shows the splash theme, forwards at once to MainActivity and finishes
 * itself, and NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content;
using AndroidX.AppCompat.App;

namespace RalbeTra.Droid.WhiteLabel
{
    [Activity(Theme = "@style/MainTheme.Splash", Exported = true, MainLauncher = true, NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class SplashScreenActivity : AppCompatActivity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var intent = new Intent(this, typeof(MainActivity));
            // Together, ClearTop and SingleTop reuse a MainActivity already in the task instead of
            // stacking a second one.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            // A link that opened the app travels on to MainActivity.
            intent.SetData(Intent.Data);
            StartActivity(intent);
            Finish();
        }
    }
}
