/*
 * Shows the terms of an election or referendum and returns whether the user accepted them: Accept
 * records acceptance with the service and closes with true, Cancel closes with false. The id and
 * the referendum flag are fixed in Prepare from the navigation parameters.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class ElectionTermsViewModel : ViewModelBase<ElectionNavigationParams, bool>
    {
        readonly IElectionService electionService;
        readonly IAnalyticsService analyticsService;

        int electionId;
        string terms;
        bool isReferendum;

        public ElectionTermsViewModel(IElectionService electionService, IAnalyticsService analyticsService)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;

            AcceptCommand = new AsyncCommand(ExecuteAcceptCommand);
            CancelCommand = new AsyncCommand(ExecuteCancelCommand);
        }
        public AsyncCommand AcceptCommand { get; }
        public string AcceptCommandLabel => AppResources.Accept;
        public AsyncCommand CancelCommand { get; }

        public string CancelCommandLabel => AppResources.Cancel;
        public string ElectionTerms
        {
            get => terms;
            set => SetProperty(ref terms, value);
        }
        public override void Prepare(ElectionNavigationParams navigationParams)
        {
            Title = AppResources.Election_Terms;

            // A referendum id is used only when no election id is given; ElectionId null and
            // ReferendumId 7 gives id 7 with isReferendum true, while both set uses the election
            // id.
            if (!navigationParams.ElectionId.HasValue && navigationParams.ReferendumId.HasValue)
            {
                electionId = navigationParams.ReferendumId.Value;
                isReferendum = true;
            }
            else
            {
                // Reaching here with no ElectionId throws, as Value is read directly.
                electionId = navigationParams.ElectionId.Value;
            }

            ElectionTerms = navigationParams.TermsText;
        }

        private async Task ExecuteCancelCommand()
        {
            await SetResultAndClose(false);
        }

        private async Task ExecuteAcceptCommand()
        {
            IsBusy = true;
            try
            {
                var response = await electionService.AcceptElectionTerms(electionId, isReferendum).ConfigureAwait(false);

                // A non-empty reply means the service refused; it is thrown so the catch below
                // handles it like any other failure.
                if (!String.IsNullOrEmpty(response))
                {
                    throw new Exception(response);
                }

                await SetResultAndClose(true);

            }
            catch (Exception ex)
            {
                // Every failure shows the generic error rather than the service's text, the page
                // stays open, and the exception goes to analytics.
                await NavigationService
                    .NavigateToAsync<MessagePopupViewModel, Message>(new Message { IsSuccess = false, Text = AppResources.DefaultError });
                analyticsService.TrackException(ex);
            }
            IsBusy = false;
        }
    }
}
