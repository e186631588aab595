/*
 * Code-behind for another BasePage-derived page whose markup is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalbeTra.Fonts;
using RalbeTra.ViewModels;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebviewView : BasePage
    {
        public WebviewView()
        {
            // Creates the XAML-declared controls, so nothing defined in markup exists before this
            // call.
            InitializeComponent();
        }
    }
}
