/*
 * Hides the basket button while the catalogue list scrolls down and restores its earlier
 * visibility when it scrolls back up.
 */
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class CataloguesView : BasePage
    {
        private bool? basketButtonVisiblityState = null;

        public CataloguesView()
        {
            InitializeComponent();
        }

        private void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            if (e.VerticalDelta > 0.5)
            {
                // Recorded only once, so a later hide never saves false as the state to restore.
                if (!basketButtonVisiblityState.HasValue)
                {
                    basketButtonVisiblityState = basketButton.IsVisible;
                }

                basketButton.IsVisible = false;
            }
            else if (e.VerticalDelta < -2)
            {
                // Before any downward scroll the state is null, which gives false and hides the
                // button.
                basketButton.IsVisible = basketButtonVisiblityState.GetValueOrDefault();
            }
        }
    }
}
