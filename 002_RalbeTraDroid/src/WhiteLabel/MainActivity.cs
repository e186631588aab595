using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using RalbeTra.Droid.Services;
using RalbeTra.Ioc;
using RalbeTra.Services.Calendar;
using RalbeTra.Services.PushNotifications;
using RalbeTra.Themes;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Android;

namespace RalbeTra.Droid.WhiteLabel
{
    /// <summary>
    /// Hosts the Forms app. SingleTop lets a link opened while the app runs arrive through
    /// OnNewIntent instead of starting a second copy.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", Exported = false, LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        App app;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            // The shared code resolves these platform services from the container, so they must
            // be registered before App is made: its constructor starts navigation at once.
            IoCProvider.Register<IEnvironment>(new EnvironmentService());
            IoCProvider.Register<ICalendarPermission>(new CalendarPermission());
            IoCProvider.Register<IPushNotificationService>(new FirebaseService());

            app = new App(ToUri(Intent?.Data));
            LoadApplication(app);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            app?.AppLinkRequestReceived(ToUri(intent?.Data));
        }

        /// <summary>
        /// An open popup takes the back button first, as on Android with popups.
        /// </summary>
        public override void OnBackPressed()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null)
                base.OnBackPressed();
            else
                popup.SendBackButtonPressed();
        }

        static System.Uri ToUri(Android.Net.Uri data) => data == null ? null : new System.Uri(data.ToString());
    }
}
