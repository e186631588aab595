/*
 * Code-behind for a XAML view derived from BasePage; construction only loads its markup.
 */
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class NewsArticleView : BasePage
    {
        public NewsArticleView()
        {
            // Builds the elements declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
