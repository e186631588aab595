/*
 * Code-behind for a product list page that hides a basket button while the list scrolls down and
 * brings it back on a clear upward scroll, remembering whether the button was visible before the
 * first hide.
 */
namespace RalbeTra.Views
{
    using RalbeTra.Behaviors;
    using RalbeTra.Controls;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsView : BasePage
    {
        /// <summary>
        /// Stays null until the first hide, then holds the button's visibility from before that
        /// hide; nothing resets it.
        /// </summary>
        private bool? basketButtonVisiblityState = null;

        public ProductsView()
        {
            InitializeComponent();
        }

        private void OnCollectionViewScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // On iOS, any scroll takes focus away from the search bar.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                this.searchBar.Unfocus();
            }

            if (e.VerticalDelta > 0.5)
            {
                // The state is captured only once, because on a later downward scroll the button
                // already reads false and would overwrite the remembered true.
                if (!this.basketButtonVisiblityState.HasValue)
                {
                    this.basketButtonVisiblityState = this.basketButton.IsVisible;
                }

                this.basketButton.IsVisible = false;
            }
            else if (e.VerticalDelta < -2)
            {
                // A button never hidden stays as it is. Restore needs more upward movement (-2)
                // than hiding needs downward (0.5).
                this.basketButton.IsVisible = this.basketButtonVisiblityState.GetValueOrDefault(this.basketButton.IsVisible);
            }
        }
    }
}
