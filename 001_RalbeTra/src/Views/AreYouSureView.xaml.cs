/*
 * Popup page that swallows the hardware back button, so the back key cannot dismiss it.
 */
using Rg.Plugins.Popup.Pages;

namespace RalbeTra.Views
{
    public partial class AreYouSureView : PopupPage
    {
        public AreYouSureView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // To Disable Back Button...

            return true;
        }
    }
}
