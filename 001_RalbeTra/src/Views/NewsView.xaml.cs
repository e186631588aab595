/*
 * Code-behind for a page that loads its compiled XAML and, whenever its scroll handler runs on
 * iOS, takes focus away from the search bar.
 */
using RalbeTra.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsView : BasePage
    {
        public NewsView()
        {
            InitializeComponent();
        }

        void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // On other platforms the search bar keeps focus while the list scrolls.
            if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                searchBar.Unfocus();
            }
        }
    }
}
