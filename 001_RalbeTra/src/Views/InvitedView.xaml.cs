/*
 * Code-behind for a BasePage whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;
using RalbeTra.Controls;


namespace RalbeTra.Views
{
    public partial class InvitedView : BasePage
    {
        public InvitedView()
        {
            // Loads the paired XAML markup, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
