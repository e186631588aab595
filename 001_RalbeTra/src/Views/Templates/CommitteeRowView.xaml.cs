/*
 * Row view whose constructor loads its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace RalbeTra.Views.Templates
{
    public partial class CommitteeRowView : BaseRow
	{
		public CommitteeRowView ()
		{
			InitializeComponent ();
		}
	}
}
