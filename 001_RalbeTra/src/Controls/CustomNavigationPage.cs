/*
 * Wraps a root page in a navigation stack built from its markup, with an iOS preference to
 * auto-hide the home indicator.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalbeTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationPage : Xamarin.Forms.NavigationPage
    {
        public CustomNavigationPage(Xamarin.Forms.Page root) : base(root)
        {
            InitializeComponent();
            // This platform-specific setting takes effect only when running on iOS.
            On<iOS>().SetPrefersHomeIndicatorAutoHidden(true);
        }
    }
}
