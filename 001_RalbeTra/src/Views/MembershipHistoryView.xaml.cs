/*
 * Code-behind for a BasePage-derived page whose markup is compiled ahead of time.
 */
using Microsoft.AppCenter.Analytics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RalbeTra.Controls;
using RalbeTra.Common;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MembershipHistoryView : BasePage
    {
        public MembershipHistoryView()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
