/*
 * Base view for list rows: a tap is turned into a call to the bindable ItemSelectedCommand, with
 * the row's BindingContext as the item. The command defaults to null and binds one-way.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalbeTra.Views.Templates
{
    public class BaseRow : ContentView
    {
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(BaseRow), null, BindingMode.OneWay, null);

        public ICommand ItemSelectedCommand
        {
            set
            {
                SetValue(ItemSelectedCommandProperty, value);
            }
            get
            {
                return (ICommand)GetValue(ItemSelectedCommandProperty);
            }
        }

        internal void TapGestureRecognizerTapped(object sender, EventArgs e)
        {
            var item = BindingContext;
            // Runs only when a command is bound and its CanExecute accepts the item; with no
            // command bound, a tap does nothing.
            if (ItemSelectedCommand != null && ItemSelectedCommand.CanExecute(item))
            {
                ItemSelectedCommand.Execute(item);
            }
        }
    }
}
