/*
 * A popup page built from compiled XAML that ignores the hardware back button, so it stays open
 * until closed another way.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferendumConfirmView : PopupPage
    {
        public ReferendumConfirmView()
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
