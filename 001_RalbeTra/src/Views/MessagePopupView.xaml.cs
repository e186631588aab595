/*
 * Code-behind for an Rg.Plugins.Popup PopupPage; the constructor only loads its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePopupView : PopupPage
    {
        public MessagePopupView()
        {
            InitializeComponent();
        }
    }
}
