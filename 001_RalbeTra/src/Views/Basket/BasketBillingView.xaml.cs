/*
 * Code-behind for a BasePage-derived page whose layout comes from XAML compiled at build time.
 */
using AsyncAwaitBestPractices.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketBillingView : BasePage
    {
        public BasketBillingView()
        {
            // Builds the XAML-declared elements; without this call the page would have no content.
            InitializeComponent();
        }
    }
}
