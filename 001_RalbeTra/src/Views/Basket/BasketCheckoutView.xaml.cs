/*
 * Code-behind for a compiled XAML page based on BasePage that only loads its markup.
 */
using RalbeTra.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketCheckoutView : BasePage
    {
        public BasketCheckoutView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
