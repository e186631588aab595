/*
 * Drives the page for one election. The id arrives through Prepare, and each time the view appears
 * LoadData fetches the election, picks the vote button label and completion message from its
 * polling and status values, checks whether a voter profile still needs review, and fills the post
 * list. The ShowAllPosts toggle and SearchByText rebuild that list from the stored election.
 * Selecting a post or pressing the vote button goes through StartVoting, which may open the terms
 * page and then the profile page, each returning a bool, before opening the ballot. The
 * reviewed-profile flag is shared with ElectionProfileViewModel through a cache key built from the
 * election id.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class ElectionPostViewModel : ViewModelBase<ParameterId>
    {
        readonly IElectionService electionService;
        readonly IAnalyticsService analyticsService;
        readonly ICache cache;

        /// <summary>
        /// Last election loaded by LoadData; LoadPosts, SearchByText and all three commands read
        /// its posts and status from here.
        /// </summary>
        ElectionItem electionItem;
        ObservableCollection<ElectionPost> electionItemPosts;
        /// <summary>
        /// Election id stored by Prepare and read by LoadData on every appearance, so Prepare has
        /// to run before the first load.
        /// </summary>
        int parameterId;
        string voteCommandLabel;
        bool showAllPosts;
        string votingCompleteMessage;
        bool needsToReviewProfile;

        public ElectionPostViewModel(
            IElectionService electionService,
            IAnalyticsService analyticsService,
            ICache cache)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;
            this.cache = cache;

            PostSelectedCommand = new AsyncCommand<ElectionPost>(PostSelected);
            VoteCommand = new AsyncCommand(VoteCommandExecuted);
            SelfDefinitionCommand = new AsyncCommand(SelfDefinitionCommandExecuted);
        }

        #region Properties

        public ElectionItem ElectionItem
        {
            get => electionItem;
            set => SetProperty(ref electionItem, value);
        }

        public ObservableCollection<ElectionPost> ElectionItemPosts
        {
            get => electionItemPosts;
            set => SetProperty(ref electionItemPosts, value);
        }

        public string VoteCommandLabel
        {
            get => voteCommandLabel;
            set => SetProperty(ref voteCommandLabel, value);
        }

        public bool ShowAllPosts
        {
            get => showAllPosts;
            // Flipping the toggle rebuilds the visible list at once through LoadPosts, which reads
            // ElectionItem, so it relies on a load having already set it.
            set => SetProperty(ref showAllPosts, value, onChanged: LoadPosts);
        }

        public string VotingCompleteMessage
        {
            get => votingCompleteMessage;
            set => SetProperty(ref votingCompleteMessage, value);
        }

        public bool NeedsToReviewProfile
        {
            get => needsToReviewProfile;
            set => SetProperty(ref needsToReviewProfile, value);
        }

        public string HidePostsMessage => AppResources.Hide_Ineligible_Posts_Message;
        public string SelfDefinitionCommandTitle => AppResources.Voting_Self_Definition_Button;

        #endregion

        #region Command Properties

        public AsyncCommand<ElectionPost> PostSelectedCommand { get; }
        public AsyncCommand SelfDefinitionCommand { get; }
        public AsyncCommand VoteCommand { get; }

        #endregion

        #region Lifecycle Methods

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Runs on every appearance, so coming back to the page reloads the election and its
            // labels; the task is not awaited and any exception it throws goes to analytics.
            LoadData().SafeFireAndForget(ex => analyticsService.TrackException(ex));
        }

        public override void Prepare(ParameterId parameter)
        {
            parameterId = parameter.Id;
        }

        #endregion

        public void SearchByText(string text)
        {
            // Filters all posts, ignoring ShowAllPosts, by case-insensitive substring of the
            // title, so "mayor" matches "Deputy Mayor"; an empty string matches every post because
            // IndexOf returns 0 for it.
            ElectionItemPosts = new ObservableCollection<ElectionPost>(ElectionItem.Posts.Where(x => x.Title.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        #region Event Handlers

        internal async Task LoadData()
        {
            BusyMessage = AppResources.Waiting_General;
            // A second call made while a load is still running returns here without reloading.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var election = await electionService.ElectionItem(parameterId, false);
                // Eligible here means posts the user can still vote in or has already voted in;
                // posts with any other voter status play no part in the label choice below.
                var electionEligiblePosts = election.Posts.Where(p => p.VoterStatus.Status == VoterStatusType.Eligible || p.VoterStatus.Status == VoterStatusType.AlreadyVoted).ToList();

                // If the service answers with a different election from the one asked for, the
                // page is left and an unknown-id message is shown instead.
                if (parameterId == election.Id)
                {
                    Title = election.Title;

                    // Open or pending polling takes its label from the election status; any other
                    // polling state falls to the else branch, which never offers a vote label.
                    if (election?.Polling.Status == PollingStatus.Open || election?.Polling.Status == PollingStatus.Pending)
                    {
                        if (election?.Status.Value == ElectionStatusValue.NominationsOpen)
                        {
                            VoteCommandLabel = AppResources.How_To_Stand;
                        }
                        else if (election.Status.Value == ElectionStatusValue.PollingOpen ||
                                 election.Status.Value == ElectionStatusValue.ResultsPending ||
                                 election.Status.Value == ElectionStatusValue.ResultsFinal)
                        {
                            // Example: two eligible posts, one AlreadyVoted and one Eligible, give
                            // the Vote Now label; if both were AlreadyVoted the completion message
                            // shows instead; with no eligible posts both stay empty.
                            if (electionEligiblePosts.Any())
                            {
                                // If the user has voted for all posts they are eligible for show the "already voted" message
                                if (electionEligiblePosts.All(p => p.VoterStatus.Status == VoterStatusType.AlreadyVoted))
                                {
                                    VotingCompleteMessage = election.VotingCompletionMessage;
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
                    }
                    else
                    {
                        // Once polling is neither open nor pending, having voted in at least one
                        // eligible post is enough to show the completion message; otherwise the
                        // election's own status message is shown.
                        if (electionEligiblePosts.Any() && electionEligiblePosts.Any(p => p.VoterStatus.Status == VoterStatusType.AlreadyVoted))
                        {
                            VoteCommandLabel = string.Empty;
                            VotingCompleteMessage = election.VotingCompletionMessage;
                        }
                        else
                        {
                            VoteCommandLabel = string.Empty;
                            VotingCompleteMessage = election.Status?.Message;
                        }
                    }

                    // Check if a profile needs to be reviewed by the user
                    // or has already been saved
                    await CheckIfNeedsToReviewProfile(election);

                    // ElectionItem is assigned only after the profile check has set
                    // ReviewedProfile on it, so StartVoting never reads the flag before it is
                    // decided.
                    ElectionItem = election;

                    LoadPosts();
                }
                else
                {
                    await NavigationService.NavigateBackAsync();
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.Unknown_Article_Id });
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the page keeps what it showed before, and IsBusy is
                // still cleared below so later loads can run.
                analyticsService.TrackException(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Sets election.ReviewedProfile, which StartVoting checks before opening the ballot, and
        /// NeedsToReviewProfile for the view.
        /// </summary>
        private async Task CheckIfNeedsToReviewProfile(ElectionItem election)
        {
            try
            {
                var profile = await electionService.GetElectionProfile(election.Id);

                if (profile == null)
                {
                    // With no profile for this election there is nothing to review, so the profile
                    // step is skipped and NeedsToReviewProfile keeps its current value.
                    election.ReviewedProfile = true;
                    return;
                }

                NeedsToReviewProfile = true;

                // Reads the entry ElectionProfileViewModel writes when it loads; for election 42
                // the key is ReviewedElectionProfileKey42, and a missing entry reads as false, so
                // the profile page will be shown.
                election.ReviewedProfile = cache.Get($"ReviewedElectionProfileKey{election.Id}", false);
            }
            catch (Exception)
            {
                // If the profile cannot be fetched, the profile step counts as done so it does not
                // hold up voting.
                NeedsToReviewProfile = false;
                election.ReviewedProfile = true;
            }
        }

        internal void LoadPosts()
        {
            // The list passes through null before taking the new collection.
            ElectionItemPosts = null;

            if (!ShowAllPosts)
            {
                // The default view shows only posts the user is eligible for or has voted in, the
                // same filter LoadData uses.
                ElectionItemPosts = new ObservableCollection<ElectionPost>(ElectionItem.Posts.Where(p => p.VoterStatus.Status == VoterStatusType.Eligible || p.VoterStatus.Status == VoterStatusType.AlreadyVoted));
            }
            else
            {
                ElectionItemPosts = new ObservableCollection<ElectionPost>(ElectionItem.Posts);
            }
        }

        internal async Task PostSelected(ElectionPost electionPost)
        {
            await StartVoting(electionPost);
        }

        /// <summary>
        /// Any status other than PollingOpen is taken as the nominations case and opens the
        /// election's how-to-stand link in a web view.
        /// </summary>
        internal async Task VoteCommandExecuted()
        {
            if (ElectionItem.Status.Value == ElectionStatusValue.PollingOpen)
            {
                await StartVoting();
            }
            else // Must be Nominations Open - "How To Stand"
            {
                var webviewParams = new ParameterString { ParameterValue = ElectionItem.HowToStandUrl };
                await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webviewParams);
            }
        }

        async Task StartVoting(ElectionPost electionPost = null)
        {
            // Ensure we have a post even if this has been invoked from the "Vote Now" button
            if (electionPost == null)
            {
                // The Vote Now button passes no post, so the first post still open to this user is
                // used.
                electionPost = ElectionItem.Posts.FirstOrDefault(p => p.VoterStatus.Status == VoterStatusType.Eligible);

            }

            // Only an eligible post during open polling goes through terms and profile to a live
            // ballot; every other case either reports closed polls or opens the ballot page with
            // IsBallot false.
            if (ElectionItem.Status.Value == ElectionStatusValue.PollingOpen && electionPost.VoterStatus.Status == VoterStatusType.Eligible)
            {
                var fromTerms = false;

                // First check terms
                if (ElectionItem.TermsRequireAcceptance)
                {
                    var termsBundle = new ElectionNavigationParams { ElectionId = ElectionItem.Id, TermsText = ElectionItem?.Terms.Text };
                    // The terms page returns false on cancel, which ends the flow here.
                    var canContinue = await NavigationService.NavigateToAsync<ElectionTermsViewModel, ElectionNavigationParams, bool>(termsBundle);
                    fromTerms = true;

                    if (!canContinue)
                    {
                        return;
                    }
                }

                // Profile review is asked for only while ReviewedProfile is false, as set by
                // CheckIfNeedsToReviewProfile from the cache.
                if (!ElectionItem.ReviewedProfile)
                {
                    // Giving the view time to close 
                    if (fromTerms)
                    {
                        await Task.Delay(50);
                    }

                    var popupNavParams = new ElectionNavigationParams { ContinueToBallot = false, ElectionId = ElectionItem.Id };
                    // ContinueToBallot false gives the plain update label on the profile page;
                    // only a true result, which that page sets after a successful save, carries on
                    // to the ballot.
                    var canContinue = await NavigationService.NavigateToAsync<ElectionProfileViewModel, ElectionNavigationParams, bool>(popupNavParams);

                    if (!canContinue)
                    {
                        return;
                    }
                }

                // Passed terms/profile/already accepted so navigate to the ballot
                await NavigationService.NavigateToAsync<ElectionBallotViewModel, ElectionNavigationParams>(new ElectionNavigationParams { IsBallot = true, PostId = electionPost.Id, ElectionId = ElectionItem.Id });
            }
            else
            {
                if (ElectionItem.Status.Value == ElectionStatusValue.PollingClosed)
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.Polls_Have_Closed });
                }
                else
                {
                    // Posts not open to this user, or elections outside open polling that are not
                    // closed, open the same ballot page with IsBallot false.
                    await NavigationService.NavigateToAsync<ElectionBallotViewModel, ElectionNavigationParams>(new ElectionNavigationParams { IsBallot = false, PostId = electionPost.Id, ElectionId = ElectionItem.Id });
                }
            }
        }

        async Task SelfDefinitionCommandExecuted()
        {
            // Opens the profile page without waiting for a result; the cache entry that page
            // writes on load marks the profile reviewed for later votes.
            var navigationParams = new ElectionNavigationParams { ContinueToBallot = false, ElectionId = ElectionItem.Id };
            await NavigationService.NavigateToAsync<ElectionProfileViewModel, ElectionNavigationParams>(navigationParams);
        }
        #endregion
    }
}
