/*
 * Fetches home content, countries, the menu, settings and institutions through IApiService and
 * keeps copies in ICache. Each fetch follows one response pattern: success returns the content and
 * usually caches it, 404 returns null, and any other status throws the Refit error. Home and Menu
 * serve from cache only when the device lacks internet access; Countries and Settings serve from
 * cache whenever a refresh is not forced. Settings parsing also writes BaseUrl and Culture into
 * Common.Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using Xamarin.Essentials;

namespace RalbeTra.Services.Application
{
    public class ApplicationService : IApplicationService
    {
        private readonly IApiService apiService;
        private readonly ICache cache;

        public ApplicationService(IApiService apiService, ICache cache)
        {
            this.apiService = apiService;
            this.cache = cache;
        }

        public async Task<HomeContent> Home(bool forceRefresh = false)
        {
            var cacheKey = "home_content";
            // Served from cache only when there is no internet access, the entry has not expired
            // and no refresh is forced; while online, it always calls the API.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<HomeContent>(cacheKey);
            }

            var apiContent = await apiService.Api.Home().ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content;
                if (content != null)
                {
                    // Stored for three days, and only when non-null, so a null body is not cached.
                    cache.Add(cacheKey, content, TimeSpan.FromDays(3));
                }

                return content;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            // Non-404 failures surface as the exception Refit captured in the response.
            throw apiContent.Error;
        }

        public async Task<List<Country>> Countries(bool forceRefresh = false)
        {
            // Any non-null cached list is returned unless a refresh is forced; there is no expiry
            // check here.
            if (!forceRefresh)
            {
                var countries = cache.Get<List<Country>>("CountryListKey");
                if (countries != null)
                {
                    return countries;
                }
            }

            var apiContent = await apiService.Api.Countries().ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                var countries = apiContent?.Content;
                // Uses TimeSpan.MaxValue as the lifetime; a later call fetches again only when
                // forced or when the cache returns null.
                cache.Add("CountryListKey", countries, TimeSpan.MaxValue);
                return countries;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Same offline cache rule as Home; on success a synthetic Home entry is put at the front
        /// of the first section.
        /// </summary>
        public async Task<List<MenuSectionDto>> Menu(bool forceRefresh = false)
        {
            var cacheKey = "menu_content";
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<List<MenuSectionDto>>(cacheKey);
            }

            var apiContent = await apiService.Api.Menu().ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                // Combine the home menu and incoming menu files
                var combinedMenu = new List<MenuSectionDto>();
                // A missing body or Sections array yields an empty list, which skips the Home
                // insertion and is still cached and returned.
                combinedMenu.AddRange(apiContent?.Content?.Sections ?? new MenuSectionDto[0]);
                // Verify that this is the home menu before adding
                if (combinedMenu.Count > 0)
                {
                    // The first section gets an array one slot longer; e.g. 3 items become 4, with
                    // Home at index 0 and the originals copied to indexes 1 to 3.
                    var comebinedSectionOne = new MenuItem[combinedMenu[0].Items.Length + 1];

                    // Adding home menu first item
                    comebinedSectionOne[0] = GetHomeMenu();
                    Array.Copy(combinedMenu[0].Items, 0, comebinedSectionOne, 1, combinedMenu[0].Items.Length);

                    // Finally adding all contents together
                    combinedMenu[0].Items = comebinedSectionOne;
                }
                
                if (combinedMenu != null)
                {
                    cache.Add(cacheKey, combinedMenu, TimeSpan.FromDays(3));
                }

                return combinedMenu;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        public async Task<ApiSettings> Settings(bool forceRefresh = false)
        {
            // Without forceRefresh this only reads the cache and never calls the API, so it
            // returns whatever is cached under "ApiSettingsKey", possibly null.
            if (!forceRefresh)
            {
                return cache.Get<ApiSettings>("ApiSettingsKey");
            }

            var apiContent = await apiService.Api.Settings().ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                var settings = ParseSettingsResponse(apiContent?.Content);
                // Cached for seven days, and the parsed culture is copied into
                // Common.Settings.Culture.
                cache.Add("ApiSettingsKey", settings, TimeSpan.FromDays(7));
                Common.Settings.Culture = settings?.Culture;
                
                return settings;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        public async Task<List<Institution>> GetAllInstitutions()
        {
            // Uses the config client, which always sends the constant key rather than an
            // institution's key.
            var apiContent = await apiService.ConfigApi.GetInstitutions().ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent.Content;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Matches ThemeName ignoring case under the current culture; it returns a new empty
        /// Institution instead of null when the list is null or nothing matches, so callers need no
        /// null check.
        /// </summary>
        public async Task<Institution> GetInstitution(string instance)
        {
            var institutions = await GetAllInstitutions().ConfigureAwait(false);
            return institutions?.FirstOrDefault(p =>
                       string.Equals(p.ThemeName, instance, StringComparison.CurrentCultureIgnoreCase)) ?? new Institution();
        }

        /// <summary>
        /// Converts the raw setting string with Convert.ChangeType, or builds a Uri when T is Uri;
        /// an InvalidCastException leaves defaultValue as the result.
        /// </summary>
        private T Decrypt<T>(string value, bool isEncrypted, T defaultValue)
        {
            var retVal = (object)defaultValue;

            if (typeof(T) == typeof(Uri))
            {
                retVal = new Uri(value);
            }
            else
            {
                try
                {
                    retVal = Convert.ChangeType(value, typeof(T));
                }
                catch (InvalidCastException) { /* use default value */
                }
            }

            return (T)retVal;
        }

        /// <summary>
        /// Builds the Home entry that Menu puts first, with a fixed content type Id of -1000 and
        /// the name "Home".
        /// </summary>
        private MenuItem GetHomeMenu()
        {
            return new MenuItem
            {
                Text = "Home",
                Content = new MenuContent()
                {
                    ContentType = new ContentType()
                    {
                        Id = -1000,
                        Name = "Home"
                    }
                }
            };
        }

        /// <summary>
        /// Turns the raw settings response into ApiSettings in two passes, named settings and then
        /// form field groups; payment methods are copied as they are.
        /// </summary>
        private ApiSettings ParseSettingsResponse(SettingsResponse settingsResponse)
        {
            var retVal = new ApiSettings();
            foreach (var settingsItem in settingsResponse.Settings)
            {
                // Names parse case-insensitively into ApiSettingKeys; unrecognised names, and keys
                // with no case below, are ignored.
                if (Enum.TryParse(settingsItem.Name, true, out ApiSettingKeys key))
                {
                    switch (key)
                    {
                        case ApiSettingKeys.ApiVersion:
                            retVal.ApiVersion = Decrypt(settingsItem.Setting, settingsItem.IsEncrypted, string.Empty);
                            break;
                        case ApiSettingKeys.BaseUrl:
                            // BaseUrl is not kept on ApiSettings but written to
                            // Common.Settings.BaseUrl, which CreateConfigClient reads only when
                            // ConfigApi is first used.
                            var value = Decrypt(settingsItem.Setting, settingsItem.IsEncrypted, "http://localhost");
                            Common.Settings.BaseUrl = value;
                            break;
                        case ApiSettingKeys.TermsAndConditionsUrl:
                            retVal.TermsAndConditionsUrl = Decrypt(settingsItem.Setting, settingsItem.IsEncrypted,
                                string.Empty);
                            break;
                        case ApiSettingKeys.SagePayVendorName:
                            retVal.MerchantVendorName = Decrypt(settingsItem.Setting, settingsItem.IsEncrypted,
                                string.Empty);
                            break;
                        case ApiSettingKeys.SagePayGatewayUrl:
                            retVal.SagePayGatewayUrl =
                                Decrypt(settingsItem.Setting, settingsItem.IsEncrypted, string.Empty);
                            break;
                        case ApiSettingKeys.RegistrationScheme:
                            retVal.RegistrationScheme =
                                Decrypt(settingsItem.Setting, settingsItem.IsEncrypted, string.Empty);
                            break;
                        case ApiSettingKeys.Culture:
                            retVal.Culture =
                                Decrypt(settingsItem.Setting, settingsItem.IsEncrypted, string.Empty);
                            break;
                    }
                }
            }

            foreach (var formFieldGroup in settingsResponse.FormFields)
            {
                // Groups whose names do not match FormFieldGroups are skipped along with all their
                // fields.
                if (Enum.TryParse(formFieldGroup.Name, true,
                    out ApiSettings.FormFieldGroups formFieldGroupIdValue))
                {
                    var tempFormFieldGroupItem = new ApiFormFieldGroupItem
                    {
                        Name = formFieldGroup.Name,
                        HelpText = formFieldGroup.HelpText,
                        TypedName = formFieldGroupIdValue
                    };

                    foreach (var formField in formFieldGroup.Fields)
                    {
                        var name = formField.Name;
                        if (Enum.TryParse(name, true, out ApiSettings.FormFields formFieldIdValue))
                        {
                            var formFieldItem = new ApiFormFieldItem
                            {
                                Label = formField.Label,
                                Hint = formField.Hint,
                                Visible = formField.Visible,
                                Name = formField.Name,
                                TypedName = formFieldIdValue
                            };

                            tempFormFieldGroupItem.Fields.Add(formFieldItem);
                            // A repeated field name stays in Fields, but only its first occurrence
                            // is kept in FieldsDictionary.
                            if (!tempFormFieldGroupItem.FieldsDictionary.ContainsKey(formFieldIdValue))
                            {
                                tempFormFieldGroupItem.FieldsDictionary.Add(formFieldIdValue, formFieldItem);
                            }
                        }
                    }

                    // Dictionary.Add throws ArgumentException if the response repeats a group
                    // name, including one that differs only in case.
                    retVal.FormFieldGroupItems.Add(formFieldGroupIdValue, tempFormFieldGroupItem);
                }
            }

            retVal.PaymentMethods = settingsResponse.PaymentMethods;

            return retVal;
        }
    }
}
