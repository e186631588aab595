/*
 * Shows the signed-in member's account screen. InitialiseAsync fetches the member details through
 * the member service and publishes them through the bound Member property. Two commands navigate
 * away: one to the PIN change screen, and one to a web view showing the terms and conditions
 * address from the application settings. The busy flag and its message are set around the load so
 * the view can show progress.
 */
using AsyncAwaitBestPractices.MVVM;
using System;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Member;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class AccountViewModel : ViewModelBase
    {
        private readonly IApplicationService applicationService;
        private readonly IAnalyticsService analyticsService;
        private readonly IMemberService memberService;
        private MemberDetails member;

        public AccountViewModel(
            IMemberService memberService,
            IApplicationService applciationService,
            IAnalyticsService analyticsService)
        {
            this.memberService = memberService;
            this.applicationService = applciationService;
            this.analyticsService = analyticsService;

            Title = AppResources.MyAccount_Title;

            ChangePinCommand = new AsyncCommand(ExecuteChangePinCommand);
            ShowsTacsCommand = new AsyncCommand(ExecuteShowsTacsCommand);
        }

        public AsyncCommand ChangePinCommand { get; }

        public MemberDetails Member
        {
            get => member;
            set => SetProperty(ref member, value);
        }

        public string ChangePinCommandLabel => AppResources.ChangePin_CommandLabel;

        public AsyncCommand ShowsTacsCommand { get; }

        /// <summary>
        /// A failed member lookup is only reported to analytics. IsBusy is cleared afterwards in
        /// either case, and Member keeps its previous value, which is null on the first load.
        /// </summary>
        public override async Task InitialiseAsync()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                var member = await memberService.GetMember().ConfigureAwait(false);
                Member = member;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Passes false to Settings, then wraps the terms URL in a ParameterString, the parameter
        /// type that WebviewViewModel is navigated with.
        /// </summary>
        internal async Task ExecuteShowsTacsCommand()
        {
            var settings = await applicationService.Settings(false);

            var bundle = new ParameterString
            {
                ParameterValue = settings.TermsAndConditionsUrl
            };
            await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(bundle);
        }

        private async Task ExecuteChangePinCommand()
        {
            await NavigationService.NavigateToAsync<ChangePinViewModel>();
        }
    }
}
