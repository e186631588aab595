// Stands in for PancakeView's BorderMarkupExtension: builds a Border in XAML ({BorderMarkup ...} or as an element).
using System;

using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class BorderMarkupExtension : IMarkupExtension<Border>
    {
        public Color Color { get; set; } = Color.Default;

        public int Thickness { get; set; }

        public Border ProvideValue(IServiceProvider serviceProvider)
        {
            return new Border
            {
                Color = Color,
                Thickness = Thickness
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
