namespace RalbeTra.Fonts
{
    /// <summary>
    /// XAML shortcut for a FontImageSource: {fonticons:FontImage FontFamily=…, Glyph=…, Size=…}.
    /// </summary>
    public class FontImageExtension : Xamarin.Forms.Xaml.FontImageExtension
    {
    }
}
