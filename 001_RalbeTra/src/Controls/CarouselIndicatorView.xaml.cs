/*
 * Shows a row of tappable labels with an indicator element that slides under the label matching
 * the bound current item. A tap passes the label's command parameter to ChangeTab, which sets
 * CurrentItem and raises ItemSelected. The CurrentItem change callback then finds the label whose
 * tap recognizer carries that value and moves the indicator there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselIndicatorView : Grid
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(IEnumerable<object>), typeof(CarouselIndicatorView), null, BindingMode.OneWay, propertyChanged: OnItemsChanged);

        /// <summary>
        /// TwoWay, so a selection made by tapping flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create("CurrentItem", typeof(object), typeof(CarouselIndicatorView), null, BindingMode.TwoWay, propertyChanged: CurrentItemChanged);

        public CarouselIndicatorView()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs> ItemSelected;

        public IEnumerable<object> Items
        {
            get => (IEnumerable<object>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        /// <summary>
        /// Update ActiveIndecator Position
        /// </summary>
        static void CurrentItemChanged(object bindable, object oldValue, object newValue)
        {
            CarouselIndicatorView control = (CarouselIndicatorView)bindable;
            // Update position of indicator
            if (control.FindByName("myList") is StackLayout list)
            {
                // Expects every child of myList to be a Label whose first gesture recognizer is
                // its tap recognizer.
                foreach (Label item in list.Children)
                {
                    var recognizer = item?.GestureRecognizers[0] as TapGestureRecognizer;
                    // On object operands == compares references, so a boxed value or an equal but
                    // distinct object never matches, and the indicator stays where it is.
                    if (newValue == recognizer?.CommandParameter)
                    {
                        control.MoveActiveIndicator(item);
                        break;
                    }
                }
            }
        }

        static void OnItemsChanged(object bindable, object oldValue, object newValue)
        {
            if (!(bindable is CarouselIndicatorView control))
                return;

            var activeIndicator = control.activeIndicator;
            var list = control.myList;
            // Sizes the indicator to the first label's current width, or uses 37 when the list or
            // its first child is absent.
            activeIndicator.WidthRequest = list?.Children?.FirstOrDefault()?.Width ?? 37;
        }

        /// <summary>
        /// Uses the target's laid-out Width and X and slides along X only, over 100 ms with linear
        /// easing.
        /// </summary>
        void MoveActiveIndicator(Label target)
        {
            // Set active indicator
            activeIndicator.WidthRequest = target.Width;

            // Animate Indicator Movement
            activeIndicator.TranslateTo(target.X, 0, 100, Easing.Linear);
        }

        void ChangeTab(object sender, EventArgs e)
        {
            foreach (var item in Items)
            {
                TappedEventArgs args = (TappedEventArgs)e;
                // Matches by reference, and the first match wins.
                if (item == args.Parameter)
                {
                    // Move to the selected item
                    CurrentItem = item;
                    // The sender passed to handlers is the selected item, not this control.
                    ItemSelected?.Invoke(item, EventArgs.Empty);
                    break;
                }
            }
        }
    }
}
