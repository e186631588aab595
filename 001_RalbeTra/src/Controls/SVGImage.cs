namespace RalbeTra.Controls
{
    /// <summary>
    /// Shows a vector image bundled with the app, named by its file name.
    /// </summary>
    public class SVGImage : ImageFit
    {
    }
}
