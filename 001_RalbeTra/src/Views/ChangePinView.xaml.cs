/*
 * Code-behind for a XAML page that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePinView : BasePage
    {
        /// <summary>
        /// Builds the XAML-declared layout when the page is constructed.
        /// </summary>
        public ChangePinView() => InitializeComponent();
    }
}
