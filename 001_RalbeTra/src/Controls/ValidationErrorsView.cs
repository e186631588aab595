/*
 * Shows a bound list of validation messages as red labels, one label per string. Setting
 * ItemsSource fires the change callback, which rebuilds the labels through ShowErrors, and the
 * view is hidden while the list is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public class ValidationErrorsView : StackLayout
    {
        public ValidationErrorsView()
        {
            // ItemsSource is still null at this point, so the view starts out hidden.
            ShowErrors();
        }

        public IEnumerable<string> ItemsSource
        {
            get { return (IEnumerable<string>) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// One-way with a default of null, and each new value triggers a rebuild of the labels.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource),
                typeof(IEnumerable<string>),
                typeof(ValidationErrorsView),
                null,
                BindingMode.OneWay,
                propertyChanged: HandleItemsSourcePropertyChanged);

        protected void ShowErrors()
        {
            if (ItemsSource == null || !ItemsSource.Any())
            {
                IsVisible = false;
            }
            else
            {
                IsVisible = true;
                
                // Clearing first keeps labels from an earlier list from staying beside the new
                // ones.
                Children.Clear();

                foreach (var err in ItemsSource)
                {
                    var label = new Label
                    {
                        FontSize = 14,
                        TextColor = Color.FromHex("#F44336"),
                        Text = err
                    };
                
                    Children.Add(label);
                }
            }
        }

        static void HandleItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The static callback receives a plain BindableObject, so it is checked and cast
            // before ShowErrors is called.
            if (!(bindable is ValidationErrorsView view))
                return;

            view.ShowErrors();
        }
    }
}
