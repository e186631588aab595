/*
 * Code-behind for a XAML page based on BasePage; its constructor only builds the compiled markup.
 */
using RalbeTra.Common;



using RalbeTra.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReferendumBallotView : BasePage
	{
		public ReferendumBallotView()
		{
			// Named XAML elements exist only after this call.
			InitializeComponent();
		}
	}
}
