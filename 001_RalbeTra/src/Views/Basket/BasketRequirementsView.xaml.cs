using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketRequirementsView : PopupPage
    {
        public BasketRequirementsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so only the bound commands can close
        /// this popup (the view model must close it with a result).
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
