/*
 * Code-behind for a row template whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganisationHomeRowView : BaseRow
    {
        public OrganisationHomeRowView()
        {
            // Builds the elements declared in the XAML; without this call the row shows nothing.
            InitializeComponent();
        }
    }
}
