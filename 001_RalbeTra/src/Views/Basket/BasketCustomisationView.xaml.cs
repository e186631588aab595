/*
 * A Xamarin.Forms page, derived from BasePage, whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalbeTra.Models;
using RalbeTra.Services;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketCustomisationView : BasePage
    {
        public BasketCustomisationView()
        {
            // Builds the controls defined in XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
