/*
 * A ContentView that stacks a running gray spinner over a centred label. IsLoading drives the
 * view's own IsVisible, and the label's text and font size are bound to this view's Text and
 * TextFontSize.
 */
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// A spinner with a message under it, shown only while IsLoading is true.
    /// </summary>
    public class LoadingIndicator : ContentView
    {
        /// <summary>
        /// IsVisible copies IsLoading on each change, so setting IsVisible directly is overwritten
        /// at the next IsLoading change.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(LoadingIndicator), false, propertyChanged: (b, o, n) => ((LoadingIndicator)b).IsVisible = (bool)n);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LoadingIndicator), null);

        public static readonly BindableProperty TextFontSizeProperty =
            BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(LoadingIndicator), 14d);

        public LoadingIndicator()
        {
            // The view starts hidden to match IsLoading's default of false, because the change
            // handler does not run for a default value.
            IsVisible = false;
            var spinner = new ActivityIndicator { Color = Color.Gray, IsRunning = true };
            var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
            // source: this binds to the control itself rather than its BindingContext, so the
            // page's binding context does not affect the label.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(TextFontSize), source: this));
            Content = new StackLayout { Children = { spinner, label } };
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double TextFontSize
        {
            get => (double)GetValue(TextFontSizeProperty);
            set => SetValue(TextFontSizeProperty, value);
        }
    }
}
