using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
	public partial class ElectionBallotView : BasePage
	{
	}
}
