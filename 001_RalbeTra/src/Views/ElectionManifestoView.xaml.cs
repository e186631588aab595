using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectionManifestoView : BasePage
    {
        public ElectionManifestoView()
        {
            // Builds the XAML layout, including manifestoImg, which the scroll view uses as its
            // parallax header.
            InitializeComponent();
        }
    }
}
