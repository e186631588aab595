using RalbeTra.Controls;
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class EventDetailView : BasePage
    {
        /// <summary>
        /// Visibility of the basket button before its first hide; it stays null until that first
        /// hide and is never overwritten, so later hides cannot record false.
        /// </summary>
        bool? basketButtonVisiblityState;

        public EventDetailView()
        {
            InitializeComponent();
        }

        void ParallaxScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Positions from -2 to .5 change nothing, which keeps small movements around the top
            // from toggling the button.
            if (e.ScrollY > .5)
            {
                if (!basketButtonVisiblityState.HasValue)
                {
                    basketButtonVisiblityState = basketButton.IsVisible;
                }
                basketButton.IsVisible = false;
            }
            else if (e.ScrollY < -2)
            {
                // Restores the saved visibility, or keeps the current one if nothing was saved.
                basketButton.IsVisible = basketButtonVisiblityState.GetValueOrDefault(basketButton.IsVisible);
            }
        }
    }
}
