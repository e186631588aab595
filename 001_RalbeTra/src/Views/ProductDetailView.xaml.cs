/*
 * Code-behind for a XAML-defined view compiled at build time; the constructor only loads the
 * markup.
 */
using RalbeTra.Behaviors;
using RalbeTra.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageFit = RalbeTra.Controls.ImageFit;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailView
    {
        public ProductDetailView()
        {
            // Builds the XAML-declared elements, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
