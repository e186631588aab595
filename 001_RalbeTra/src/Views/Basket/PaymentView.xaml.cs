/*
 * Code-behind for a Xamarin.Forms view whose controls are built from XAML markup by
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace RalbeTra.Views.Basket
{
    public partial class PaymentView : ContentView
    {
        public PaymentView()
        {
            InitializeComponent();
        }
    }
}
