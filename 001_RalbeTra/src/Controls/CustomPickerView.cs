/*
 * Wraps a Picker that lists each ItemsSource item by its ToString text and keeps the picker's
 * index in step with the two-way SelectedItem. When ItemsSource or SelectedItem changes, the
 * picker is redrawn under the showing flag, so the picker's own SelectedIndexChanged is ignored
 * during the redraw. Other index changes, such as a user pick, write SelectedItem back and run
 * SelectionChangedCommand. Redrawing the items also reapplies the selection, so a SelectedItem set
 * before its list arrives shows once the list does.
 */
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// A picker over ItemsSource that keeps SelectedItem when the items arrive after it and runs
    /// SelectionChangedCommand with the picked item. Placeholder is kept but not shown.
    /// </summary>
    public class CustomPickerView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CustomPickerView), null, propertyChanged: (b, o, n) => ((CustomPickerView)b).ShowItems());

        /// <summary>
        /// It is two-way so that a pick reaches the bound source. Setting it from outside only
        /// moves the picker and does not run the command.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CustomPickerView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CustomPickerView)b).ShowSelection());

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomPickerView), null, propertyChanged: (b, o, n) => ((CustomPickerView)b).picker.Title = (string)n);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomPickerView), null);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(CustomPickerView), null);

        readonly Picker picker = new Picker();
        /// <summary>
        /// This is true while this class sets the picker itself, so the index change that causes is
        /// not taken for a user pick.
        /// </summary>
        bool showing;

        public CustomPickerView()
        {
            picker.SelectedIndexChanged += (sender, e) =>
            {
                // An index of -1, meaning nothing is picked or the items were cleared, writes
                // nothing back.
                if (showing || picker.SelectedIndex < 0)
                    return;
                // The index maps back to the object at that position, so SelectedItem is the item
                // itself, not its displayed text.
                SelectedItem = ItemsSource[picker.SelectedIndex];
                if (SelectionChangedCommand?.CanExecute(SelectedItem) == true)
                    SelectionChangedCommand.Execute(SelectedItem);
            };
            Content = picker;
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        void ShowItems()
        {
            showing = true;
            picker.Items.Clear();
            foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                picker.Items.Add(item?.ToString());
            showing = false;
            ShowSelection();
        }

        void ShowSelection()
        {
            showing = true;
            // IndexOf gives -1 when SelectedItem is not in the list, which clears the picker, and
            // a null list gives -1 as well. Example: with items [A, B, C] and B selected, the
            // index is set to 1.
            picker.SelectedIndex = ItemsSource?.IndexOf(SelectedItem) ?? -1;
            showing = false;
        }
    }
}
