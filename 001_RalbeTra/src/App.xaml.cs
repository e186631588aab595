/*
 * Starts the Xamarin.Forms app and routes it to its first screen. The constructor sets Android
 * keyboard handling, registers every service in the IoC container, then starts navigation in the
 * background: first to a screen chosen from saved settings, then to the page a launch link asks
 * for. Later links arrive through AppLinkRequestReceived and go to the same navigation service.
 * OnStart starts App Center analytics and crash reporting and then runs the start service, which
 * also runs on each resume. Registration must finish before anything is resolved, so the
 * constructor's order of steps matters.
 */
using System;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using RalbeTra.Common;
using RalbeTra.Ioc;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Analytics;
using RalbeTra.Services.Api;
using RalbeTra.Services.AppStart;
using RalbeTra.Services.Application;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Calendar;
using RalbeTra.Services.Catalogue;
using RalbeTra.Services.Content;
using RalbeTra.Services.DeviceInformation;
using RalbeTra.Services.Election;
using RalbeTra.Services.Member;
using RalbeTra.Services.Navigation;
using RalbeTra.Services.Share;
using RalbeTra.Themes;
using RalbeTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

using Application = Xamarin.Forms.Application;

namespace RalbeTra
{
    public partial class App : Application
    {
        public App(Uri uri)
        {
            InitializeComponent();

            // With Resize, the Android window shrinks when the soft keyboard opens.
            Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            // This must come before the navigation below, because that navigation and its error
            // handler resolve services from the container.
            RegisterServices();
            // Errors from the start navigation are reported, and a failure here leaves the app
            // without a first screen rather than crashing.
            InitNaviagtion(uri).SafeFireAndForget(ex => IoCProvider.Resolve<IAnalyticsService>().TrackException(ex));
        }

        public void AppLinkRequestReceived(Uri uri)
        {
            // A null link is ignored, so a launch without a link opens only the start screen.
            if (uri is null)
                return;

            // The link goes to routing as it was given; the navigation service unescapes each
            // query value once.
            var source = uri.OriginalString;
            IoCProvider.Resolve<INavigationService>().NavigateToUrl(source).SafeFireAndForget();
        }

        protected override void OnStart()
        {
            // The key string carries one App Center key per platform and turns on both analytics
            // and crash reporting.
            AppCenter.Start($"ios={Constants.IosAppCenterKey};android={Constants.AndroidAppCenterKey};", typeof(Analytics), typeof(Crashes));
            
            // Calling OnResume here makes the start service run on first launch as well as on
            // every return from the background.
            OnResume();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            IoCProvider.Resolve<IAppStartService>().Start();
        }

        private async Task InitNaviagtion(Uri uri)
        {
            if (uri is null)
            {
                await NavigateToInitialScreen();
            }
            else
            {
                // The start screen is opened first so the link's page is pushed on top of it.
                await NavigateToInitialScreen();
                AppLinkRequestReceived(uri);
            }
        }

        private async Task NavigateToInitialScreen()
        {
            var navigationService = IoCProvider.Resolve<INavigationService>();
            // The start screen is chosen in this order: a stored session opens the main screen;
            // with no session and an empty device guid the institution picker opens; otherwise
            // login opens. For example, an empty session and a set device guid lead to login.
            if (!String.IsNullOrEmpty(Settings.SessionId))
            {
                // The stored session id is copied to the HTTP handler before the main screen
                // opens.
                AuthenticatedHttpClientHandler.SessionId = Settings.SessionId;
                await navigationService.NavigateToAsync<MainViewModel>();
            }
            else if (Settings.DeviceGuid == Guid.Empty)
            {
                await navigationService.NavigateToAsync<InstitutionSelectViewModel>();
            }
            else
            {
                await navigationService.NavigateToAsync<LoginViewModel>();
            }
        }

        /// <summary>
        /// Each interface maps to one implementation, and this runs once from the constructor.
        /// </summary>
        void RegisterServices()
        {
			IoCProvider.Register<IThemeTask, ThemeHelper>();
            IoCProvider.Register<IAnalyticsService, AnalyticsService>();
            IoCProvider.Register<IGoogleAnalyticsService, GoogleAnalyticsService>();
            IoCProvider.Register<IApiService, ApiService>();
            IoCProvider.Register<IAppStartService, AppStartService>();
            IoCProvider.Register<ICache, Services.Cache.MonkeyCache>();
            IoCProvider.Register<ICalendarService, CalendarService>();
            IoCProvider.Register<IDeviceInformation, DeviceInformation>();
            IoCProvider.Register<INavigationService, NavigationService>();
            IoCProvider.Register<IShareService, ShareService>();
			IoCProvider.Register<IApplicationService, ApplicationService>();
            IoCProvider.Register<IBasketService, BasketService>();
            IoCProvider.Register<IContentService, ContentService>();
            IoCProvider.Register<ICatalogueService, CatalogueService>();
            IoCProvider.Register<IElectionService, ElectionService>();
            IoCProvider.Register<IMemberService, MemberService>();
        }
    }
}
