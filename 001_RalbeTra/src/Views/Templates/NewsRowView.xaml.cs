/*
 * Code-behind for a row view whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsRowView : BaseRow
    {
        public NewsRowView()
        {
            // Builds the XAML-defined elements; fields named in XAML stay null until this runs.
            InitializeComponent();
        }
    }
}
