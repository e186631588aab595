using System;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// An image whose Source is a string: an absolute URL loads from the web, anything else is a
    /// file bundled with the app.
    /// </summary>
    public class ImageFit : Image
    {
        public static new readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(ImageFit), null, propertyChanged: OnSourceChanged);

        public new string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var source = newValue as string;
            ((Image)bindable).Source = string.IsNullOrEmpty(source) ? null
                : Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http") ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(source);
        }
    }
}
