/*
 * Code-behind for a BasePage; the constructor only loads the compiled XAML, which builds the page.
 */
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketAgreementsView : BasePage
    {
        public BasketAgreementsView()
        {
            InitializeComponent();
        }
    }
}
