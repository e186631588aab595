/*
 * Popup page built from its XAML markup that ignores the hardware back button, so back never
 * dismisses it.
 */
using RalbeTra.Controls;
using RalbeTra.Converters;
using Xamarin.Forms.PancakeView;
using Rg.Plugins.Popup.Pages;

namespace RalbeTra.Views
{
    public partial class ElectionConfirmVoteView : PopupPage
    {
        public ElectionConfirmVoteView()
        {
            InitializeComponent();
        }    

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
    }
}
