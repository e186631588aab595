/*
 * Base content page that forwards its appearing and disappearing events to its bound view model
 * and logs each appearance to analytics under the runtime type name of the derived page.
 */
using RalbeTra.Ioc;
using RalbeTra.Services.Analytics;
using RalbeTra.ViewModels.Base;
using Xamarin.Forms;

namespace RalbeTra.Views
{
    public partial class BasePage : ContentPage
    {
        public BasePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be an IViewModel by now, or the cast or the call throws.
        /// </summary>
        protected override void OnAppearing()
        {
            // Give ViewModel A Chance To Initialize...

            ((IViewModel)BindingContext).ViewAppeared();

            // Base...

            base.OnAppearing();

            // Analytics...

            var pageName = GetType().Name;

            var analytics = IoCProvider.Resolve<IGoogleAnalyticsService>();

            // Logging is skipped when no analytics service resolves.
            analytics?.LogView(pageName);
        }

        protected override void OnDisappearing()
        {
            // Give ViewModel A Chance To Clean Up...

            ((IViewModel)BindingContext).ViewDisappeared();

            // Base...

            base.OnDisappearing();
        }
    }
}
