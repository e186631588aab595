// Stands in for PancakeView's PancakeView: a ContentView with rounded corners, a border and a shadow.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Only stores CornerRadius, Border and Shadow; nothing here draws corners, outlines or
    /// shadows, as the real PancakeView does.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(
                nameof(CornerRadius),
                typeof(CornerRadius),
                typeof(PancakeView),
                default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(
                nameof(Border),
                typeof(Border),
                typeof(PancakeView),
                null);

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(
                nameof(Shadow),
                typeof(DropShadow),
                typeof(PancakeView),
                null);

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Null draws no border.
        /// </summary>
        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        /// <summary>
        /// Null draws no shadow.
        /// </summary>
        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }
    }
}
