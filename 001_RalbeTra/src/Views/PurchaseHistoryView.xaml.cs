/*
 * Code-behind for a Xamarin.Forms page with compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PurchaseHistoryView : BasePage
	{
		public PurchaseHistoryView ()
		{
			// Builds the XAML-declared controls, so it must run before they are used.
			InitializeComponent();
		}
	}
}
