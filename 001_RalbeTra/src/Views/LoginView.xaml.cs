/*
 * Code-behind for a page deriving from BasePage, built from compiled XAML markup.
 */
using RalbeTra.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : BasePage
    {
        public LoginView()
        {
            // Creates the controls declared in the XAML; do this before touching named elements.
            InitializeComponent();
        }
    }
}
