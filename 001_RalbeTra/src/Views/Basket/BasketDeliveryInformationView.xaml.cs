/*
 * Code-behind page whose constructor only builds the layout declared in its XAML.
 */
namespace RalbeTra.Views.Basket
{
    public partial class BasketDeliveryInformationView : BasePage
    {
        public BasketDeliveryInformationView()
        {
            this.InitializeComponent();
        }
    }
}
