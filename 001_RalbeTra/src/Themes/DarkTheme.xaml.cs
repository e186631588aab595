/*
 * Code-behind for the dark theme's resource dictionary, whose entries ThemeHelper copies into the
 * application resources.
 */
using RalbeTra.Common;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            InitializeComponent();
        }
    }
}
