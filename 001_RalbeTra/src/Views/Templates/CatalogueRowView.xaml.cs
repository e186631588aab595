/*
 * Row template whose layout is compiled from XAML; it inherits tap-to-command forwarding and
 * ItemSelectedCommand from BaseRow.
 */
using RalbeTra.Controls;
using RalbeTra.Services.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatalogueRowView : BaseRow
    {
        public CatalogueRowView()
        {
            InitializeComponent();
        }
    }
}
