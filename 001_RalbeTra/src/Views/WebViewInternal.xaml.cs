/*
 * Code-behind for a page derived from BasePage, with its XAML layout compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalbeTra.Fonts;
using RalbeTra.ViewModels;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewInternal : BasePage
    {
        public WebViewInternal()
        {
            // Builds the controls from the XAML, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
