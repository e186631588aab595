/*
 * Code-behind for a Xamarin.Forms page whose layout is built from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentBarcodeView : BasePage
    {
        public StudentBarcodeView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
