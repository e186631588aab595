// Stands in for PanCardView's CarouselView: one card per item, built from ItemTemplate, with a selected card.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PanCardView
{
    /// <summary>
    /// A Grid whose first child is a horizontal StackLayout holding every card, so a tree walker
    /// sees them all; controls placed inside the carousel in XAML (such as IndicatorsControl) are
    /// further children laid over the cards. A card's BindingContext is its item.
    /// </summary>
    public class CarouselView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(CarouselView),
                null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                nameof(ItemTemplate),
                typeof(DataTemplate),
                typeof(CarouselView),
                null,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselView)bindable).Rebuild());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(
                nameof(SelectedIndex),
                typeof(int),
                typeof(CarouselView),
                0,
                BindingMode.TwoWay,
                coerceValue: (bindable, value) => ((CarouselView)bindable).CoerceIndex((int)value));

        private static readonly BindablePropertyKey ItemsCountPropertyKey =
            BindableProperty.CreateReadOnly(
                nameof(ItemsCount),
                typeof(int),
                typeof(CarouselView),
                0);

        public static readonly BindableProperty ItemsCountProperty = ItemsCountPropertyKey.BindableProperty;

        private readonly StackLayout _cardsLayout;
        private readonly List<View> _itemViews = new List<View>();

        /// <summary>
        /// Nothing here responds to touch. The cards sit side by side, and SelectedIndex changes
        /// only when it is set or bound. In PanCardView's CarouselView, panning moves from card to
        /// card.
        /// </summary>
        public CarouselView()
        {
            _cardsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Children.Add(_cardsLayout);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// A DataTemplate or a DataTemplateSelector, which picks a template per item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// The card shown; kept within 0..ItemsCount-1 (0 when there are no items).
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public int ItemsCount
        {
            get => (int)GetValue(ItemsCountProperty);
            private set => SetValue(ItemsCountPropertyKey, value);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselView)bindable;

            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= carousel.OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += carousel.OnCollectionChanged;
            }

            carousel.Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            _cardsLayout.Children.Clear();
            _itemViews.Clear();

            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();

            foreach (var item in items)
            {
                var view = CreateItemView(item);
                _itemViews.Add(view);
                _cardsLayout.Children.Add(view);
            }

            ItemsCount = _itemViews.Count;

            // Keeps the index within the new count.
            var index = CoerceIndex(SelectedIndex);
            if (index != SelectedIndex)
            {
                SelectedIndex = index;
            }
        }

        private View CreateItemView(object item)
        {
            var template = ItemTemplate;
            View view = null;

            if (template != null)
            {
                var content = template.SelectDataTemplate(item, this)?.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
            }

            if (view == null)
            {
                view = new Label { Text = item?.ToString() };
            }

            view.BindingContext = item;
            return view;
        }

        private int CoerceIndex(int index)
        {
            var count = _itemViews.Count;

            if (count == 0 || index < 0)
            {
                return 0;
            }

            return index >= count ? count - 1 : index;
        }
    }
}
