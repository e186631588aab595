using Xamarin.Forms;

namespace RalbeTra.Controls
{
    /// <summary>
    /// An image whose Source may be bound to a string: an absolute URL loads from the web,
    /// anything else is a file bundled with the app.
    /// </summary>
    public class ImageFit : Image
    {
    }
}
