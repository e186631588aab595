// Stands in for PanCardView's IndicatorsControl: one dot per card of its carousel, the selected one styled apart.
using System.Collections.Generic;

using Xamarin.Forms;

namespace PanCardView.Controls
{
    /// <summary>
    /// A horizontal row of Frames. Placed inside a CarouselView, it follows that carousel's
    /// ItemsCount and SelectedIndex; the dot at SelectedIndex gets SelectedIndicatorStyle, the
    /// others UnselectedIndicatorStyle.
    /// </summary>
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(
                nameof(SelectedIndex),
                typeof(int),
                typeof(IndicatorsControl),
                0,
                propertyChanged: (bindable, oldValue, newValue) => ((IndicatorsControl)bindable).ApplyStyles());

        public static readonly BindableProperty ItemsCountProperty =
            BindableProperty.Create(
                nameof(ItemsCount),
                typeof(int),
                typeof(IndicatorsControl),
                0,
                propertyChanged: (bindable, oldValue, newValue) => ((IndicatorsControl)bindable).RebuildIndicators());

        public static readonly BindableProperty SelectedIndicatorStyleProperty =
            BindableProperty.Create(
                nameof(SelectedIndicatorStyle),
                typeof(Style),
                typeof(IndicatorsControl),
                null,
                propertyChanged: (bindable, oldValue, newValue) => ((IndicatorsControl)bindable).ApplyStyles());

        public static readonly BindableProperty UnselectedIndicatorStyleProperty =
            BindableProperty.Create(
                nameof(UnselectedIndicatorStyle),
                typeof(Style),
                typeof(IndicatorsControl),
                null,
                propertyChanged: (bindable, oldValue, newValue) => ((IndicatorsControl)bindable).ApplyStyles());

        public static readonly BindableProperty ToFadeDurationProperty =
            BindableProperty.Create(
                nameof(ToFadeDuration),
                typeof(int),
                typeof(IndicatorsControl),
                0);

        private readonly List<Frame> _indicators = new List<Frame>();

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            Margin = new Thickness(0, 0, 0, 10);
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.End;
            InputTransparent = true;
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public int ItemsCount
        {
            get => (int)GetValue(ItemsCountProperty);
            set => SetValue(ItemsCountProperty, value);
        }

        public Style SelectedIndicatorStyle
        {
            get => (Style)GetValue(SelectedIndicatorStyleProperty);
            set => SetValue(SelectedIndicatorStyleProperty, value);
        }

        public Style UnselectedIndicatorStyle
        {
            get => (Style)GetValue(UnselectedIndicatorStyleProperty);
            set => SetValue(UnselectedIndicatorStyleProperty, value);
        }

        /// <summary>
        /// Milliseconds after which the real control fades its dots out. Kept as a setting; the dots
        /// stay visible here.
        /// </summary>
        public int ToFadeDuration
        {
            get => (int)GetValue(ToFadeDurationProperty);
            set => SetValue(ToFadeDurationProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Only a parent that is a CarouselView is followed here. PanCardView's
            // IndicatorsControl also follows its other card views, such as CoverFlowView.
            if (Parent is CarouselView carousel)
            {
                SetBinding(ItemsCountProperty, new Binding(nameof(CarouselView.ItemsCount), source: carousel));
                SetBinding(SelectedIndexProperty, new Binding(nameof(CarouselView.SelectedIndex), source: carousel));
            }
            else
            {
                RemoveBinding(ItemsCountProperty);
                RemoveBinding(SelectedIndexProperty);
            }
        }

        private void RebuildIndicators()
        {
            Children.Clear();
            _indicators.Clear();

            for (var i = 0; i < ItemsCount; i++)
            {
                var indicator = new Frame
                {
                    WidthRequest = 10,
                    HeightRequest = 10,
                    CornerRadius = 5,
                    Padding = 0,
                    HasShadow = false
                };
                _indicators.Add(indicator);
                Children.Add(indicator);
            }

            ApplyStyles();
        }

        private void ApplyStyles()
        {
            for (var i = 0; i < _indicators.Count; i++)
            {
                _indicators[i].Style = i == SelectedIndex ? SelectedIndicatorStyle : UnselectedIndicatorStyle;
            }
        }
    }
}
