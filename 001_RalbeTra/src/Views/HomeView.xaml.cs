/*
 * Hides the basket button while the list scrolls down and restores its earlier visibility on a
 * quick scroll up.
 */
using RalbeTra.Controls;
using RalbeTra.ViewModels;
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class HomeView : BasePage
    {
        /// <summary>
        /// Null until the first downward scroll, then keeps the visibility saved at that moment; it
        /// is never reset.
        /// </summary>
        private bool? basketButtonVisiblityState = null;

        public HomeView()
        {
            InitializeComponent();
        }

        // Hide basket button when scrolling through collection view
        private void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Deltas from -2.0 to 0.5 leave the button as it is.
            if (e.VerticalDelta > 0.5)
            {
                if (!this.basketButtonVisiblityState.HasValue)
                    this.basketButtonVisiblityState = this.basketButton.IsVisible;
                
                this.basketButton.IsVisible = false;
            }
            else if(e.VerticalDelta < -2.0 && this.basketButtonVisiblityState.HasValue)
            {
                // Restores the saved state instead of forcing true, so a button that was hidden
                // stays hidden.
                this.basketButton.IsVisible = this.basketButtonVisiblityState.Value;
            }
        }
    }
}
