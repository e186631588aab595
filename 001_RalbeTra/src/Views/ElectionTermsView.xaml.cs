/*
 * Popup page loaded from compiled XAML that stays open when the back button is pressed.
 */
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectionTermsView : PopupPage
    {
        public ElectionTermsView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup is not dismissed.
            return true;
        }
    }
}
