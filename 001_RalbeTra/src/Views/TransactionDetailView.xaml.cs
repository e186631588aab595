/*
 * Code-behind for a XAML page built on BasePage, with markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TransactionDetailView : BasePage {
        public TransactionDetailView () {
            // Builds the page's XAML content; code using its elements must run after this.
            InitializeComponent ();
        }
    }
}
