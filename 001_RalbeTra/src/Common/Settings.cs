/*
 * Static app settings stored through Xamarin.Essentials Preferences. Each property reads its own
 * name as the key, with a default, and writes straight back. BaseUrl is also cached in a static
 * field after the first read, and CultureInfo() turns the stored culture name into a CultureInfo
 * with en-GB as the fallback.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;

namespace RalbeTra.Common
{
    public static class Settings
    {
        /// <summary>
        /// Cache behind BaseUrl. Once it is filled, reads skip Preferences for the rest of the
        /// process; an empty value is re-read.
        /// </summary>
        private static string inMemoryUrl;
        public static string Culture
        {
            get => Preferences.Get(nameof(Culture), "en-GB");
            set => Preferences.Set(nameof(Culture), value);
        }

        public static CultureInfo CultureInfo()
        {
            try
            {

                // en-AE uses en-GB number and date formatting with only the currency symbol taken
                // from the ar-AE region.
                if (Culture == "en-AE")
                {
                    //workaround for UAE dirham   
                    var customCulture = new CultureInfo("en-GB");
                    customCulture.NumberFormat.CurrencySymbol = new RegionInfo("ar-AE").CurrencySymbol;
                    return customCulture;
                }
                else
                {
                    return new CultureInfo(Culture);
                }
            }
            catch (Exception)
            {
                // Any failure, such as an unknown culture name stored in Culture, falls back to
                // en-GB.
                return new CultureInfo("en-GB");
            }

        }

        public static Guid DeviceGuid
        {
            get
            {
                string key = nameof(DeviceGuid);
                var empty = Guid.Empty;
                var stringValue = Preferences.Get(key, empty.ToString());

                // A stored string that is not in Guid format makes Guid.Parse throw a
                // FormatException.
                return Guid.Parse(stringValue);
            }

            set => Preferences.Set(nameof(DeviceGuid), value.ToString());
        }

        public static string SessionId
        {
            get => Preferences.Get(nameof(SessionId), string.Empty);
            set => Preferences.Set(nameof(SessionId), value);
        }

        public static string DeviceToken
        {
            get => Preferences.Get(nameof(DeviceToken), string.Empty);
            set => Preferences.Set(nameof(DeviceToken), value);
        }

        public static string SetIconName
        {
            get => Preferences.Get(nameof(SetIconName), "Default");
            set => Preferences.Set(nameof(SetIconName), value);
        }

        public static string ApiKey
        {
            get => Preferences.Get(nameof(ApiKey), string.Empty);
            set => Preferences.Set(nameof(ApiKey), value);
        }

        public static string BaseUrl
        {
            get
            {
                if (string.IsNullOrEmpty(inMemoryUrl))
                {
                    // Falls back to Constants.BaseUrl when nothing is stored, and that default
                    // then stays in the cache as well.
                    inMemoryUrl = Preferences.Get(nameof(BaseUrl), Constants.BaseUrl);
                    return inMemoryUrl;
                }

                return inMemoryUrl;
            }
            set
            {
                // Writes Preferences first, then the cache, so the next read returns the new value
                // without a lookup.
                Preferences.Set(nameof(BaseUrl), value);
                inMemoryUrl = value;
            }
        }
        
        public static string ApiBaseUrl
        {
            // Shares BaseUrl's default but is stored under its own key and is not cached, so the
            // two values can differ once either is set.
            get => Preferences.Get(nameof(ApiBaseUrl), Constants.BaseUrl);
            set => Preferences.Set(nameof(ApiBaseUrl), value);
        }

        public static string TopBarBg
        {
            // Colour settings hold hex strings such as #FFFFFF, and these defaults apply until a
            // value is stored.
            get => Preferences.Get(nameof(TopBarBg), "#00A7B9");
            set => Preferences.Set(nameof(TopBarBg), value);
        }

        public static string TopBarText
        {
            get => Preferences.Get(nameof(TopBarText), "#FFFFFF");
            set => Preferences.Set(nameof(TopBarText), value);
        }

        public static string ButtonEnable
        {
            get => Preferences.Get(nameof(ButtonEnable), "#8DC63F");
            set => Preferences.Set(nameof(ButtonEnable), value);
        }

        public static string ButtonDisable
        {
            get => Preferences.Get(nameof(ButtonDisable), "#6F6F6E");
            set => Preferences.Set(nameof(ButtonDisable), value);
        }

        public static string ButtonPressed
        {
            get => Preferences.Get(nameof(ButtonPressed), "#E2E41A");
            set => Preferences.Set(nameof(ButtonPressed), value);
        }

        public static string ButtonText
        {
            get => Preferences.Get(nameof(ButtonText), "#FFFFFF");
            set => Preferences.Set(nameof(ButtonText), value);
        }

        public static string IconName
        {
            get => Preferences.Get(nameof(IconName), "icon");
            set => Preferences.Set(nameof(IconName), value);
        }

        public static string InstitutionName 
        {
            get => Preferences.Get(nameof(InstitutionName), string.Empty);
            set => Preferences.Set(nameof(InstitutionName), value);
        }

        public static string TrackingId
        {
            // Unlike the other string settings, this one defaults to null, so callers must handle
            // a missing value.
            get => Preferences.Get(nameof(TrackingId), null);
            set => Preferences.Set(nameof(TrackingId), value);
        }

        public static string ThemeName
        {
            get => Preferences.Get(nameof(ThemeName), string.Empty);
            set => Preferences.Set(nameof(ThemeName), value);
        }
    }
}
