/*
 * Code-behind for a page built on BasePage, with its layout in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class TicketSelectionView : BasePage
    {
        public TicketSelectionView()
        {
            // Builds the XAML-defined elements; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
