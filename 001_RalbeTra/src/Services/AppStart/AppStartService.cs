/*
 * Runs the app's start-up steps in a fixed order. The institution refresh comes before the
 * settings fetch because it may change the API base URL and key and rebuild the API client, so
 * settings come from the current institution's API. The default thread culture is set last, after
 * the settings fetch may have stored a new culture. Institution and settings failures are tracked
 * and swallowed, so later steps still run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Api;
using RalbeTra.Services.Application;
using RalbeTra.Services.Cache;
using RalbeTra.Themes;
using Settings = RalbeTra.Common.Settings;

namespace RalbeTra.Services.AppStart
{
    /// <summary>
    /// Runs the start-up sequence: applies the default theme, refreshes the chosen institution,
    /// reloads server settings, drops expired cache entries, then sets the default thread culture.
    /// </summary>
    public class AppStartService : IAppStartService
    {
        private readonly IApplicationService applicationService;
        private readonly IThemeTask themeTask;
        private readonly ICache cache;
        private readonly IApiService apiService;
        private readonly IAnalyticsService analyticsService;

        public AppStartService(IApplicationService applicationService, IThemeTask themeTask, ICache cache, IApiService apiService, IAnalyticsService analyticsService)
        {
            this.applicationService = applicationService;
            this.themeTask = themeTask;
            this.cache = cache;
            this.apiService = apiService;
            this.analyticsService = analyticsService;
        }

        /// <summary>
        /// Callers cannot await this async void method; the catch sends any failure from StartAsync
        /// to analytics instead of letting it escape.
        /// </summary>
        public async void Start()
        {
            try
            {
                await StartAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }

        public async Task StartAsync()
        {
            await ChangeTheme().ConfigureAwait(false);

            await RefreshInstitutionSettings().ConfigureAwait(false);
            await RefreshSettings().ConfigureAwait(false);

            await ClearExpiredItemsInCache().ConfigureAwait(false);
            CultureInfo.DefaultThreadCurrentCulture = Settings.CultureInfo();
        }

        /// <summary>
        /// Does nothing when no theme name is stored; GetInstitution returns an empty Institution
        /// rather than null when none matches.
        /// </summary>
        private async Task RefreshInstitutionSettings()
        {            
            try
            {
                var currentThemeName = Settings.ThemeName;
                if (string.IsNullOrEmpty(currentThemeName))
                {
                    return;
                }

                var institute = await applicationService.GetInstitution(currentThemeName).ConfigureAwait(false);
                var oldInstitute = cache.Get<Institution>("InstitutionKey");
                // Uses EqualityComparer<Institution>.Default, so spotting an unchanged institution
                // depends on how Institution defines equality; on a match nothing is rewritten.
                if (EqualityComparer<Institution>.Default.Equals(oldInstitute, institute))
                {
                    return;
                }

                Settings.ApiBaseUrl = institute.Url;
                Settings.ApiKey = institute.ApiKey;
                Settings.TrackingId = institute.TrackingId;
                Settings.IconName = institute.IconName;
                Settings.InstitutionName = institute.Name;
                // Colours gain a leading "#", e.g. "1A2B3C" becomes "#1A2B3C"; a null value
                // becomes just "#".
                Settings.TopBarBg = "#" + institute.TopBarBg;
                Settings.TopBarText = "#" + institute.TopBarText;
                Settings.ButtonEnable = "#" + institute.ButtonEnable;
                Settings.ButtonDisable = "#" + institute.ButtonDisable;
                Settings.ButtonPressed = "#" + institute.ButtonPressed;
                Settings.ButtonText = "#" + institute.ButtonText;
                // Has to follow the ApiBaseUrl and ApiKey writes, because ChangeClient builds its
                // HttpClient from them at once.
                apiService.ChangeClient();

                // Kept for three days as the value the next start compares against.
                cache.Add("InstitutionKey", institute, TimeSpan.FromDays(3));

            }
            catch (Exception e)
            {
                analyticsService.TrackException(e);
            }
        }

        private Task ChangeTheme()
        {
            themeTask.ChangeTheme(Enumerations.Theme.Default, true);

            return Task.CompletedTask;
        }

        private Task ClearExpiredItemsInCache()
        {
            cache.EmptyExpired();
            return Task.CompletedTask;
        }

        private async Task RefreshSettings()
        {
            try
            {
                // Passing true forces a network fetch, which re-caches the settings and stores the
                // culture.
                await applicationService.Settings(true).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                analyticsService.TrackException(e);
            }
        }
    }
}
