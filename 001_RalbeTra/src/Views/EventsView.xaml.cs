/*
 * On each scroll of the collection view, this removes search-bar focus on iOS, hides the basket
 * button on downward scrolls over 7.5, and shows it again on upward scrolls over 2. The visibility
 * from before the first hide is stored, so restoring returns to that state instead of forcing the
 * button visible.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsView : BasePage
    {
        /// <summary>
        /// Stays null until the first hide and is never reset after that, so later hides cannot
        /// overwrite the captured state.
        /// </summary>
        bool? basketButtonVisiblityState = null;

        public EventsView()
        {
            InitializeComponent();
        }

        void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            //unfocus serach bar
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                searchBar.Unfocus();
            }

            // Deltas from -2 to 7.5, such as 5, match neither branch and leave the button
            // unchanged.
            if (e.VerticalDelta > 7.5)
            {
                if (basketButtonVisiblityState is null)
                {
                    //store visibility state
                    basketButtonVisiblityState = basketButton.IsVisible;
                }

                //hide basket btn on scroll
                basketButton.IsVisible = false;
                return;
            }

            if (e.VerticalDelta < -2)
            {
                //set buttons visibility state to the stored one 
                if (basketButtonVisiblityState.HasValue)
                {
                    basketButton.IsVisible = basketButtonVisiblityState.GetValueOrDefault();
                }
                return;
            }
        }
    }
}
