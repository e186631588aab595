/*
 * Code-behind for a BaseRow template; the constructor only loads its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductRowView : BaseRow
    {
        public ProductRowView()
        {
            InitializeComponent();
        }
    }
}
