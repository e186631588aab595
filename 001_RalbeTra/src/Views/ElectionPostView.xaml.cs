/*
 * Code-behind for a XAML page that derives from BasePage; its constructor only loads the page's
 * compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RalbeTra.Controls;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectionPostView : BasePage
    {
        public ElectionPostView()
        {
            // Without this call, none of the elements declared in the XAML are created.
            InitializeComponent();
        }
    }
}
