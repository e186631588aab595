/*
 * Code-behind for a BasePage; the constructor only loads its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectionManifestoView : BasePage
    {
        public ElectionManifestoView()
        {
            InitializeComponent();
        }
    }
}
