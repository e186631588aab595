/*
 * Row view deriving from BaseRow, whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ElectionRowView : BaseRow {
        public ElectionRowView() {
            // Builds the XAML-defined content; without this call the row shows nothing.
            InitializeComponent();
        }
    }
}
