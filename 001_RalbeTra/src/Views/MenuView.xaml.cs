/*
 * Builds the menu view from its XAML and, on iOS, keeps content inside the safe area.
 */
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalbeTra.Views
{
    public partial class MenuView
    {
        public MenuView()
        {
            InitializeComponent();

            // Only iOS reads this setting; other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
