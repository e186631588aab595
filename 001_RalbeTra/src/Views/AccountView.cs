/*
 * Xamarin.Forms page whose constructor builds its content from the paired XAML markup.
 */
using RalbeTra.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Resources = RalbeTra.Common.AppResources;

namespace RalbeTra.Views
{
    public partial class AccountView : BasePage
    {
        public AccountView()
        {
            // Named controls from the markup are not set until this call returns.
            InitializeComponent();
        }
    }
}
