/*
 * Code-behind for a BasePage-derived XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Basket
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class BasketView : BasePage
  {
    public BasketView()
    {
      InitializeComponent();
    }
  }
}
