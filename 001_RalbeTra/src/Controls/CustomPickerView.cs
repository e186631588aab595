using System.Windows.Input;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// A picker that shows Placeholder while nothing is picked and runs SelectionChangedCommand
    /// with the picked item.
    /// </summary>
    public class CustomPickerView : Picker
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomPickerView), null);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(CustomPickerView), null);

        public CustomPickerView()
        {
            SelectedIndexChanged += (sender, e) =>
            {
                if (SelectionChangedCommand?.CanExecute(SelectedItem) == true)
                    SelectionChangedCommand.Execute(SelectedItem);
            };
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
    }
}
