/*
 * Hides the basket button while the item list scrolls down and brings it back on a firmer upward
 * scroll; on iOS any scroll also takes focus from the search bar.
 */
using RalbeTra.Behaviors;
using RalbeTra.Controls;
using RalbeTra.Fonts;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganisationsView : BasePage
    {
        /// <summary>
        /// Visibility the button had before the first downward scroll; stays null until then and is
        /// never cleared, so later restores reuse that first value.
        /// </summary>
        bool? basketButtonVisiblityState = null;

        public OrganisationsView()
        {
            InitializeComponent();
        }

        private void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                searchBar.Unfocus();
            }

            // Vertical deltas from -2 to 0.5 change nothing, so slight jitter doesn't toggle the
            // button.
            if (e.VerticalDelta > 0.5)
            {
                //going down - hide button
                if (!basketButtonVisiblityState.HasValue)
                {
                    basketButtonVisiblityState = basketButton.IsVisible;
                }
                basketButton.IsVisible = false;
            }
            else if (e.VerticalDelta < -2)
            {
                // Before any downward scroll there is no saved state, so the button stays as it is.
                basketButton.IsVisible = basketButtonVisiblityState.GetValueOrDefault(basketButton.IsVisible);
            }

        }
    }
}
