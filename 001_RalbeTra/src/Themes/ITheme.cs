/*
 * Declares platform hooks for status bar colour and the app icon, plus a theme task that applies
 * or switches themes.
 */
using Xamarin.Forms;
using RalbeTra.Enumerations;

namespace RalbeTra.Themes
{
    public interface IEnvironment
    {
        void SetStatusBarColor(Color color, bool darkStatusBarTint);
        void ChangeIcon(string iconName);
    }

    public interface IThemeTask
    {
        void ApplyTheme();
        void ChangeTheme(Theme theme, bool forceTheme = false);
    }
}
