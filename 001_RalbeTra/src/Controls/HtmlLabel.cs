/*
 * A Label switched to HTML text mode; its Html property copies each new value into Text, which the
 * label then renders as HTML.
 */
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// A label that shows HTML, set through Html.
    /// </summary>
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty HtmlProperty =
            BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlLabel), null, propertyChanged: (b, o, n) => ((HtmlLabel)b).Text = (string)n);

        public HtmlLabel()
        {
            TextType = TextType.Html;
        }

        public string Html
        {
            get => (string)GetValue(HtmlProperty);
            set => SetValue(HtmlProperty, value);
        }
    }
}
