/*
 * Switches the app's look by copying every entry of a light or dark resource dictionary into the
 * application resources, then colouring the status bar and swapping the launcher icon through an
 * IEnvironment service if one is registered. ChangeTheme does the copying on the main thread and
 * then calls ApplyTheme. The last applied theme is kept in a static field shared by all instances,
 * so a request for the theme already in use is skipped.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalbeTra.Themes
{
    public class ThemeHelper : IThemeTask
    {
        /// <summary>
        /// Holds the resolved theme, so after a Default request it is Light or Dark and a later
        /// Default request compares unequal and is resolved again.
        /// </summary>
        static Theme currentTheme;
        public void ChangeTheme(Theme theme, bool forceTheme = false)
        {
           
            if (theme == currentTheme && !forceTheme) return;



            var navBar = Application.Current.Resources;

            // Load resources on UI thread to prevent hanging
            MainThread.BeginInvokeOnMainThread(() =>
            {

               // Default follows the device: dark mode gives Dark, anything else Light.
               if (theme == Theme.Default) theme = AppInfo.RequestedTheme == AppTheme.Dark ? Theme.Dark : Theme.Light;

               ResourceDictionary newTheme;
                switch (theme)
                {
                    case Theme.Light:
                        newTheme = new LightTheme();
                        break;
                    case Theme.Dark:
                        newTheme = new DarkTheme();
                        break;
                    default:
                     newTheme = new LightTheme();
                        break;
                }

                // Keys are overwritten one by one rather than replacing the dictionary, so keys
                // missing from the new theme keep their old values.
                ManuallyCopyThemes(newTheme, navBar);

                // Set inside the queued callback, so a second identical call made before the
                // callback runs is not skipped.
                currentTheme = theme;

                ApplyTheme();
            });

        }
        public void ApplyTheme()
        {
            Color background = Color.Default;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                background = (Color)Application.Current.Resources["AccentColour"];
            });

            // The status bar is coloured and the launcher icon switched only when an IEnvironment
            // is registered; otherwise the calls are skipped.
            if (IoCProvider.Current.TryResolve(out IEnvironment _environment))
            {
                _environment?.SetStatusBarColor(Color.FromHex(RalbeTra.Common.Settings.TopBarBg), false); 
                _environment?.ChangeIcon(RalbeTra.Common.Settings.IconName);
            }

        }

        void ManuallyCopyThemes(ResourceDictionary fromResource, ResourceDictionary toResource)
        {
            foreach (string key in fromResource.Keys)
            {
                toResource[key] = fromResource[key];
            }
        }

    }
}
