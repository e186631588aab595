/*
 * Code-behind page whose constructor builds the controls declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
    public partial class BasketNextOfKinView : BasePage
    {
        public BasketNextOfKinView()
        {
            InitializeComponent();
        }
    }
}
