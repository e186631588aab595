/*
 * Code-behind for a reusable view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryView : ContentView
    {
        public DeliveryView()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
