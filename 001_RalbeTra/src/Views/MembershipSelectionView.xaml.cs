/*
 * Code-behind for a XAML page derived from BasePage; its constructor only loads the page's markup.
 */
namespace RalbeTra.Views
{
	public partial class MembershipSelectionView : BasePage
	{
		public MembershipSelectionView()
		{
			InitializeComponent();
		}
	}
}
