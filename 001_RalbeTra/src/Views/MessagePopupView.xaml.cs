using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePopupView : PopupPage
    {
        public MessagePopupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so only the close button dismisses
        /// this popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
