/*
 * Row template view whose layout comes from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates
{
    public partial class FeaturedRowView : BaseRow
    {
        public FeaturedRowView()
        {
            // Builds the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
