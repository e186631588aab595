/*
 * Shows one referendum and starts voting on its motions. Prepare stores the referendum id, and
 * each time the view appears LoadData fetches the referendum and fills Title, Motions and
 * ReferendumItem. From the polling status and each motion's voter status it also derives the vote
 * label and the completion message. Selecting a motion, or pressing vote to pick the first
 * eligible one, may show the terms page and then opens the ballot page with the referendum and
 * motion ids. A missing referendum or an id mismatch sends the user back with an unknown-id
 * message.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class ReferendumViewModel : ViewModelBase<ParameterId>
    {
        private readonly IElectionService electionService;
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Set in Prepare. A loaded item is accepted only when its Id equals this value.
        /// </summary>
        private Int32 parameterId;
        private string voteCommandLabel;
        private string votingCompleteMessage;
        private List<Motion> motions;
        private ReferendumItem referendumItem;

        public ReferendumViewModel(IElectionService electionService, IAnalyticsService analyticsService, ICache cache)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;

            MotionSelectedCommand = new AsyncCommand<Motion>(MotionSelected);
            // Passing a null motion makes MotionSelected pick the first eligible motion.
            VoteCommand = new AsyncCommand(() => MotionSelected(null));
        }

        public AsyncCommand VoteCommand { get; set; }

        public IAsyncCommand<Motion> MotionSelectedCommand { get; }

        public string VoteCommandLabel
        {
            get => voteCommandLabel;
            set => SetProperty(ref voteCommandLabel, value);
        }

        public string VotingCompleteMessage
        {
            get => votingCompleteMessage;
            set => SetProperty(ref votingCompleteMessage, value);
        }

        public List<Motion> Motions
        {
            get => motions;
            set => SetProperty(ref motions, value);
        }

        public ReferendumItem ReferendumItem
        {
            get => referendumItem;
            set => SetProperty(ref referendumItem, value);
        }

        public override void Prepare(ParameterId parameter)
        {
            this.parameterId = parameter.Id;
        }

        public override void ViewAppeared()
        {
            // This should NOT be async
            base.ViewAppeared();
            // Loading runs in the background so ViewAppeared returns at once. Exceptions that
            // escape LoadData are tracked.
            LoadData().SafeFireAndForget(ex => analyticsService.TrackException(ex));
        }

        private async Task LoadData()
        {
            BusyMessage = AppResources.Waiting_General;

            // Repeated appearances while a load is running are ignored, though BusyMessage is
            // still set above.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var item = await this.electionService.ReferendumItem(parameterId, false);
                if (item != null && parameterId == item.Id)
                {
                    Title = item.Title;
                    Motions = item.Motions.ToList();
                    ReferendumItem = item;

                    // Keeps the motions the user can vote on or has already voted on. Motions with
                    // any other voter status are left out of the decisions below.
                    var eligiblePosts = item.Motions.Where(p => p.VoterStatus.Status == VoterStatusType.Eligible || p.VoterStatus.Status == VoterStatusType.AlreadyVoted).ToList();

                    // Pending is treated like Open here. With one Eligible and one AlreadyVoted
                    // motion, not all have voted, so the label is Vote_Now and the completion
                    // message is empty. Once both are AlreadyVoted, the completion message shows
                    // and the label is cleared.
                    if (item.Polling.Status == PollingStatus.Open || item.Polling.Status == PollingStatus.Pending)
                    {
                        // Polling Open
                        if (eligiblePosts.Any())
                        {
                            if (eligiblePosts.All(p => p.VoterStatus.Status == VoterStatusType.AlreadyVoted))
                            {
                                VotingCompleteMessage = item.VotingCompletionMessage;
                                VoteCommandLabel = string.Empty;
                            }
                            else
                            {
                                VotingCompleteMessage = string.Empty;
                                VoteCommandLabel = AppResources.Vote_Now;
                            }
                        }
                        else
                        {
                            VotingCompleteMessage = string.Empty;
                            VoteCommandLabel = string.Empty;
                        }
                    }
                    else
                    {
                        // Polling Closed
                        if (eligiblePosts.Any() && eligiblePosts.Any(p => p.VoterStatus.Status == VoterStatusType.AlreadyVoted))
                        {
                            // After polling closes, a user who voted on any motion sees the
                            // completion message.
                            VoteCommandLabel = string.Empty;
                            VotingCompleteMessage = item.VotingCompletionMessage;
                        }
                        else
                        {
                            VoteCommandLabel = string.Empty;
                            // Otherwise the referendum's status message is shown, or null when
                            // Status is missing.
                            VotingCompleteMessage = item.Status?.Message;
                        }
                    }
                }
                else
                {
                    // The page is left before the popup is shown.
                    await NavigationService.NavigateBackAsync();
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.Unknown_Article_Id });
                }
            }
            catch (Exception ex)
            {
                // Load errors are only tracked, and IsBusy is still reset below.
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        internal async Task MotionSelected(Motion motion)
        {
            if (motion == null)
            {
                // Motions stays null until a load has succeeded. In that case motion stays null
                // and the method returns.
                motion = Motions?.FirstOrDefault(p => p.VoterStatus.Status == VoterStatusType.Eligible);
            }

            if (motion == null || ReferendumItem == null)
            {
                return;
            }

            // Voting requires the referendum status to be PollingOpen and the motion to be
            // Eligible. In any other case the method does nothing.
            if (ReferendumItem.Status.Value == ElectionStatusValue.PollingOpen && motion.VoterStatus.Status == VoterStatusType.Eligible)
            {
                if (ReferendumItem.TermsRequireAcceptance)
                {
                    var navigationParams = new ElectionNavigationParams
                    {
                        ReferendumId = ReferendumItem.Id,
                        TermsText = ReferendumItem.Terms.Text
                    };

                    // Awaits the terms page's bool result; declining stops before the ballot
                    // opens.
                    var canContinue = await NavigationService.NavigateToAsync<ElectionTermsViewModel, ElectionNavigationParams, bool>(navigationParams, true);

                    if (!canContinue)
                    {
                        return;
                    }
                }

                // The ballot page reads ReferendumId.Value, so ReferendumId must be set here.
                // MotionId selects which ballot it loads.
                await NavigationService.NavigateToAsync<ReferendumBallotViewModel, ElectionNavigationParams>(new ElectionNavigationParams { IsBallot = true, MotionId = motion?.Id, ReferendumId = ReferendumItem.Id });
            }
        }
    }
}
