/*
 * Arranges the items of a bound sequence in a Grid with equal-width columns, filling each row left
 * to right. A change to the binding context, the items source or the column count rebuilds
 * everything through CreateGrid. That rebuild recomputes rows and columns, removes all children
 * and creates one view per item from the template, the template selector or a fallback label. When
 * the source is null or empty, only EmptyView is shown, in one row and one column. Tapping or
 * primary-clicking a templated cell runs ItemSelectedCommand and raises SelectionChanged with that
 * cell's binding context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public class ItemsView : Grid
    {
        /// <summary>
        /// When true, rows get Auto height; when false, rows share the height as Star. It is read
        /// only while rows are built, so a later change waits for the next rebuild.
        /// </summary>
        public bool AutoRow { get; set; } = true;

        public ItemsView()
        {
            ColumnSpacing = 0;
            RowSpacing = 0;
        }


        /// <summary>
        /// Raised after the command on every tap, with index -1 because cells do not record their
        /// position.
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> SelectionChanged;

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<object>), typeof(ItemsView), null);

        public int Columns
        {
            get => (int)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplateSelector ItemTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
            set => SetValue(ItemTemplateSelectorProperty, value);
        }

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        public View EmptyView { get; set; }

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null);

        public static readonly BindableProperty ItemTemplateSelectorProperty =
            BindableProperty.Create(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(ItemsView), null);

        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(ItemsView), null);

        /// <summary>
        /// Columns defaults to 1 and divides the item count when rows are counted, so it must stay
        /// positive.
        /// </summary>
        public static readonly BindableProperty ColumnsProperty =
            BindableProperty.Create(nameof(Columns), typeof(int), typeof(ItemsView), 1, propertyChanged: OnColumnsChanged);

        private static void OnColumnsChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ItemsView itemsView)
            {
                itemsView.CreateGrid();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            CreateGrid();
        }

        /// <summary>
        /// ItemsSource has no propertyChanged callback, so this override is what rebuilds the grid
        /// when the sequence is replaced. Adding to or removing from the same collection does not
        /// rebuild it.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                CreateGrid();
            }

            base.OnPropertyChanged(propertyName);
        }

        protected virtual RowDefinitionCollection CreateRowDefinitions()
        {
            if (RowDefinitions.Any())
            {
                RowDefinitions.Clear();
            }

            var rowDefinitions = new RowDefinitionCollection();
            if (ItemsSource != null)
            {
                // Ceiling division gives the row count: for 7 items and 3 columns, (7 + 3 - 1) / 3
                // = 3 rows.
                for (int i = 0; i < (ItemsSource.Count() + Columns - 1) / Columns; i++)
                {
                    rowDefinitions.Add(new RowDefinition
                    {
                        Height = AutoRow ? GridLength.Auto : GridLength.Star
                    });
                }
            }
            return rowDefinitions;
        }

        protected virtual ColumnDefinitionCollection CreateColumnDefinitions()
        {
            if (ColumnDefinitions.Any())
            {
                ColumnDefinitions.Clear();
            }
            var columnDefinitions = new ColumnDefinitionCollection();

            for (int i = 0; i < Columns; i++)
            {
                columnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            return columnDefinitions;
        }

        protected virtual void CreateCells()
        {
            int col = 0;
            int row = 0;
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
            {
                // The column wraps to 0 and the row advances once Columns cells are placed. With 3
                // columns, the fifth item (index 4) lands at column 1, row 1.
                Children.Add(CreateCellView(item), col, row);
                col++;
                if (col == Columns)
                {
                    row++;
                    col = 0;
                }
            }
        }

        protected virtual void CreateGrid()
        {
            // The source is enumerated here, again for counting rows and again for creating cells,
            // so it must yield the same items each time.
            if (ItemsSource is null || !ItemsSource.Any())
            {
                Children.Clear();

                // display empty view
                if (EmptyView is not null)
                {
                    // The empty view gets a single Auto row and Star column in place of whatever
                    // definitions the last item layout left.
                    this.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    };
                    this.ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                    };

                    Children.Add(EmptyView);
                }
                return;
            }

            RowDefinitions = CreateRowDefinitions();
            ColumnDefinitions = CreateColumnDefinitions();
            // Old cells are removed only after the new definitions are in place, then one view per
            // item is added.
            Children.Clear();
            CreateCells();
        }

        protected virtual View CreateCellView(object item)
        {
            // ItemTemplate wins. The selector is asked only when no template is set, and the label
            // fallback gets no tap handling.
            var template = ItemTemplate ?? ItemTemplateSelector?.SelectTemplate(item, this);
            if (template is not null)
            {
                var view = (View)template.CreateContent();
                var bindable = view as BindableObject;
                AddTapGestureToView(view);
                if (bindable is not null)
                {
                    bindable.BindingContext = item;
                }
                return view;
            }
            else
            {
                return new Label { Text = item?.ToString(), HorizontalTextAlignment = TextAlignment.Center };
            }
        }

        private void AddTapGestureToView(View view)
        {
            // The command reads view.BindingContext when tapped, not now, so it sees the item
            // assigned a few lines later.
            var tappedCommand = new Command((_) => { ExecuteTapGestureRecogniser(view.BindingContext); });
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = tappedCommand });
            // Touch taps and single primary mouse clicks share one command, so either reports the
            // same item.
            view.GestureRecognizers.Add(new ClickGestureRecognizer { Command = tappedCommand, Buttons = ButtonsMask.Primary, NumberOfClicksRequired = 1 });
        }

        private void ExecuteTapGestureRecogniser(object item)
        {
            // The command runs only if it allows the item, but SelectionChanged is raised either
            // way.
            if (ItemSelectedCommand != null && ItemSelectedCommand.CanExecute(item))
            {
                ItemSelectedCommand.Execute(item);
            }
            var selectionArgs = new SelectedItemChangedEventArgs(item, -1);
            SelectionChanged?.Invoke(this, selectionArgs);
        }
    }
}
