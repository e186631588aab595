/*
 * Code-behind page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class ReferendumView : BasePage
    {
        public ReferendumView()
        {
            // Must run before any named XAML element is accessed.
            InitializeComponent();
        }
    }
}
