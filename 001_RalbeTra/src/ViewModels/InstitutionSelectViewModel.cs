using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Api;
using RalbeTra.Services.Application;
using RalbeTra.Themes;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Institution Select View Model
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public class InstitutionSelectViewModel : ViewModelBase
    {
        #region Fields

        private readonly IApplicationService applicationService;
        private readonly IThemeTask themeTask;
        private readonly IApiService apiService;
        private readonly IAnalyticsService analyticsService;
        private List<Institution> items;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstitutionSelectViewModel" /> class.
        /// </summary>
        /// <param name="applicationService">The application service.</param>
        /// <param name="themeTask">The theme task.</param>
        /// <param name="apiService">The API service.</param>
        /// <param name="analyticsService">The analytics service.</param>
        public InstitutionSelectViewModel(IApplicationService applicationService, IThemeTask themeTask, IApiService apiService, IAnalyticsService analyticsService)
        {
            this.applicationService = applicationService;
            this.themeTask = themeTask;
            this.apiService = apiService;
            this.analyticsService = analyticsService;

            ItemSelectedCommand = new AsyncCommand<Institution>(InstitutionItemSelected);
            SearchItemsCommand = new Command<string>(SearchItems);
            PrivacyCommand = new AsyncCommand(ExecuteHelpCommand);
            RefreshCommand = new AsyncCommand(Refresh);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public List<Institution> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        /// <summary>
        /// Gets the item selected command.
        /// </summary>
        /// <value>
        /// The item selected command.
        /// </value>
        public AsyncCommand<Institution> ItemSelectedCommand { get; }

        /// <summary>
        /// Gets the help command label.
        /// </summary>
        /// <value>
        /// The help command label.
        /// </value>
        public string PrivacyCommandLabel => "Privacy information";

        /// <summary>
        /// Gets the help command.
        /// </summary>
        /// <value>
        /// The help command.
        /// </value>
        public AsyncCommand PrivacyCommand { get; }

        /// <summary>
        /// Gets the search items command.
        /// </summary>
        /// <value>
        /// The search items command.
        /// </value>
        public Command<string> SearchItemsCommand { get; }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        /// <value>
        /// The refresh command.
        /// </value>
        public AsyncCommand RefreshCommand { get; }

        /// <summary>
        /// Gets or sets the searchable list.
        /// </summary>
        /// <value>
        /// The searchable list.
        /// </value>
        public List<Institution> SearchableList { get; set; }

        /// <summary>
        /// Gets the search text hint.
        /// </summary>
        /// <value>
        /// The search text hint.
        /// </value>
        public string SearchTextHint => "Where are you from?";

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialises the asynchronous.
        /// </summary>
        /// <returns></returns>
        public override async Task InitialiseAsync()
        {
            // A saved theme name means an institution was already chosen, so the user is sent
            // straight on to the invite screen; the list is still loaded so that coming back shows
            // it.
            if (!string.IsNullOrEmpty(Settings.ThemeName))
            {
                // Navigation is awaited before loading, so the invite screen appears without
                // waiting for the institution list request.
                await NavigationService.NavigateToAsync<RequestInviteViewModel>().ConfigureAwait(false);
                await LoadInsititutions().ConfigureAwait(false);
            }
            else
            {
                await LoadInsititutions().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Named as a help command but opens the fixed privacy page in the in-app web view; it
        /// needs no institution server, because none may be chosen yet.
        /// </summary>
        private async Task ExecuteHelpCommand()
        {
            IsBusy = true;

            var helpurl = "https://www.portal.example/ralbetra/users/privacy";
            await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(new ParameterString { ParameterValue = helpurl });

            IsBusy = false;
        }

        /// <summary>
        /// A failed load is tracked and swallowed, leaving Items and SearchableList as they were
        /// (null on first load), so the page shows no entries rather than an error.
        /// </summary>
        private async Task LoadInsititutions()
        {
            IsBusy = true;
            try
            {
                List<Institution> results = await applicationService.GetAllInstitutions().ConfigureAwait(false);
                // Hidden institutions are dropped once here, so searching never brings them back.
                // SearchableList keeps the full visible set that SearchItems filters from; Items
                // is what the view shows.
                SearchableList = Items = results.Where(i => !i.HideFromWayfList).ToList();
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            // Cleared outside the try, so the busy and pull-to-refresh indicators stop whether or
            // not the load succeeded.
            IsBusy = false;
            IsRefreshing = false;
        }

        private async Task Refresh()
        {
            // Set before loading so the refresh indicator stays on until LoadInsititutions clears
            // it at the end.
            IsRefreshing = true;
            await LoadInsititutions().ConfigureAwait(false);
        }

        /// <summary>
        /// Every institution value is written to Settings before anything that reads it runs:
        /// ApplyTheme reads the colours, ChangeClient the base URL and key, and Settings(true)
        /// refetches settings from the new server.
        /// </summary>
        private async Task InstitutionItemSelected(Institution institute)
        {
            IsBusy = true;
            Settings.ApiBaseUrl = institute.Url;
            Settings.ApiKey = institute.ApiKey;
            Settings.TrackingId = institute.TrackingId;
            Settings.IconName = institute.IconName;
            Settings.InstitutionName = institute.Name;

            Settings.ThemeName = institute.ThemeName;
            // Colours arrive without the leading hash, so one is added; for example "1A2B3C" is
            // stored as "#1A2B3C".
            Settings.TopBarBg = "#" + institute.TopBarBg;
            Settings.TopBarText = "#" + institute.TopBarText;
            Settings.ButtonEnable = "#" + institute.ButtonEnable;
            Settings.ButtonDisable = "#" + institute.ButtonDisable;
            Settings.ButtonPressed = "#" + institute.ButtonPressed;
            Settings.ButtonText = "#" + institute.ButtonText;

            try
            {
                themeTask.ApplyTheme();
                apiService.ChangeClient();
                // Settings are force-refreshed because any cached copy belongs to the previously
                // chosen institution.
                await applicationService.Settings(true).ConfigureAwait(false);

                await NavigationService.NavigateToAsync<RequestInviteViewModel>();
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.DefaultError, IsSuccess = false });
            }

            IsBusy = false;
        }

        private void SearchItems(string query)
        {
            // Blank or whitespace-only input restores the full visible list.
            if (!string.IsNullOrWhiteSpace(query))
            {
                // Case-insensitive substring match on the name; for example "king" matches "Kings
                // College". SearchableList is null until a load succeeds; until then nothing matches.
                var includes = SearchableList?.Where(s => s.Name.ToLower().Contains(query.ToLower())).ToList();
                Items = includes;
            }
            else
            {
                Items = SearchableList;
            }
        }

        #endregion Methods
    }
}
