/*
 * Flex layout whose content is built from its XAML by InitializeComponent.
 */
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public partial class TagsView : FlexLayout
    {
        public TagsView()
        {
            InitializeComponent();
        }
    }
}
