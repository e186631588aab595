using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// A scroll view whose header view moves at half the scroll speed and fades as the content
    /// scrolls over it.
    /// </summary>
    public class ParallaxScrollView : ScrollView
    {
        public static readonly BindableProperty ParallaxHeaderViewProperty =
            BindableProperty.Create(nameof(ParallaxHeaderView), typeof(View), typeof(ParallaxScrollView), null);

        public ParallaxScrollView()
        {
            Scrolled += (sender, e) => UpdateHeader();
        }

        public View ParallaxHeaderView
        {
            get => (View)GetValue(ParallaxHeaderViewProperty);
            set => SetValue(ParallaxHeaderViewProperty, value);
        }

        void UpdateHeader()
        {
            var header = ParallaxHeaderView;
            if (header == null || header.Height <= 0)
                return;

            // Pulling down past the top leaves the header in place.
            var y = ScrollY < 0 ? 0 : ScrollY;
            header.TranslationY = y / 2;
            header.Opacity = 1 - System.Math.Min(1, y / header.Height);
        }
    }
}
