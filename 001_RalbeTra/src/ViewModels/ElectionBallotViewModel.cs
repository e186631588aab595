/*
 * Drives the voting screen for one post of an election. InitialiseAsync records whether the screen
 * is a ballot and which election it belongs to, then LoadBallot fetches that post's ballot and
 * fills the bound properties. Candidate taps go through SelectCandidate, which keeps
 * selectedCandidates in step with each candidate's Selected flag: one choice for Fptp, ordered
 * preferences for Stv. VoteCommandExecuted asks for confirmation on a navigated page, submits the
 * selections in order, then loads the next post returned by the service or navigates back. Voting,
 * selection and the manifesto command read ballotId, ballotType and manifestoType, so they rely on
 * a ballot having loaded first.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RalbeTra.ViewModels.Base;
using RalbeTra.Services.Election;
using System.Linq;
using RalbeTra.Models;
using AsyncAwaitBestPractices.MVVM;
using Xamarin.Forms;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Analytic;

namespace RalbeTra.ViewModels
{
    public class ElectionBallotViewModel : ViewModelBase<ElectionNavigationParams>
    {

        #region private fieldS


        private bool isReminder = true;

        readonly IElectionService electionService;

        private readonly ICache cache;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Confirmation text from the loaded ballot, shown when the vote is cast with nothing
        /// selected.
        /// </summary>
        private string abstainMessage;
        private List<ElectionCandidate> candidates;
        private string rubric;
        private bool dontShowAgain;
        private string voteCommandLabel;
        private string voteMessage;
        private ElectionBallotType ballotType;
        /// <summary>
        /// Id of the currently loaded ballot, sent with the vote in VoteCommandExecuted.
        /// </summary>
        private int ballotId;
        /// <summary>
        /// Decides in ExecuteManifestoCommand whether a manifesto opens in the app's own page or in
        /// a web view.
        /// </summary>
        private ElectionManifestoViewType manifestoType;

        /// <summary>
        /// Chosen candidates in the order they were picked; that order becomes the preference
        /// numbers when voting. A new empty list replaces it on every load and on ClearVotes.
        /// </summary>
        private List<ElectionCandidate> selectedCandidates = new List<ElectionCandidate>();

        private string placesText;
        private bool clearVoteCommandVisible;

        private string description;
        private bool showInfo;
        /// <summary>
        /// Set once in InitialiseAsync and reused for fetching ballots, submitting votes and
        /// building the info-panel cache key.
        /// </summary>
        private int currentElectionId;
        /// <summary>
        /// When false, SelectCandidate ignores taps and LoadBallot leaves the vote label empty.
        /// </summary>
        private bool isBallot;

        private bool hasError;
        private string errorMessage;



        #endregion

        #region public Fields

        public List<ElectionCandidate> Candidates
        {
            get
            {
                return candidates;
            }
            set
            {
                SetProperty(ref candidates, value);
            }
        }

        public string Rubric
        {
            get
            {
                return rubric;
            }
            set
            {
                SetProperty(ref rubric, value);
            }
        }

        public string PlacesText
        {
            get
            {
                return placesText;
            }
            set
            {
                SetProperty(ref placesText, value);
            }
        }

        public string DontShowAgainText => AppResources.DontShowAgain;

        /// <summary>
        /// Loaded from the cache in LoadBallot and written back by ShowPostInfo.
        /// </summary>
        public bool DontShowAgain
        {
            get
            {
                return dontShowAgain;
            }
            set
            {
                SetProperty(ref dontShowAgain, value);
            }
        }

        public bool IsReminder
        {
            get
            {
                return isReminder;
            }
            set
            {
                SetProperty(ref isReminder, value);
            }
        }


        public Command<ElectionCandidate> SelectCandidateCommand { get; }

        public Command ShowInfoCommand { get; }


        /// <summary>
        /// Starts as the inverse of DontShowAgain after each load and is flipped by
        /// ShowInfoCommand.
        /// </summary>
        public bool ShowInfo
        {
            get
            {
                return showInfo;
            }
            set
            {
                SetProperty(ref showInfo, value);
            }
        }


        public AsyncCommand VoteCommand { get; }

        public AsyncCommand CloseCommand { get; }

        public Command ClearVoteCommand { get; }

        public AsyncCommand<ElectionCandidate> ManifestoCommand { get; }

        public string ClearVoteCommandLabel => AppResources.Reset_Ballot;
        public string ManifestoCommandLabel => AppResources.View_Manifesto;

        /// <summary>
        /// Empty on non-ballot screens, Abstain while nothing is selected, and Cast_Vote once any
        /// candidate is selected.
        /// </summary>
        public string VoteCommandLabel
        {
            get
            {
                return voteCommandLabel;
            }
            set
            {
                SetProperty(ref voteCommandLabel, value);
            }
        }

        public bool ClearVoteCommandVisible
        {
            get
            {
                return clearVoteCommandVisible;
            }
            set
            {
                SetProperty(ref clearVoteCommandVisible, value);
            }
        }

        public string VoteMessage
        {
            get
            {
                return voteMessage;
            }
            set
            {
                SetProperty(ref voteMessage, value);
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                SetProperty(ref description, value);
            }
        }


        public bool IsBallot
        {
            get
            {
                return isBallot;
            }
            set
            {
                SetProperty(ref isBallot, value);
            }
        }

        /// <summary>
        /// Set only when loading a ballot throws; ErrorMessage then carries that exception's
        /// message.
        /// </summary>
        public bool HasError
        {
            get => hasError;
            set => SetProperty(ref hasError, value);
        }

        public string ErrorMessage
        {
            get => errorMessage;
            set => SetProperty(ref errorMessage, value);
        }



        #endregion

        #region Constructor

        public ElectionBallotViewModel(IElectionService electionService, ICache cache, IAnalyticsService analyticsService)
        {
            this.electionService = electionService;
            this.cache = cache;
            this.analyticsService = analyticsService;
            SelectCandidateCommand = new Command<ElectionCandidate>(SelectCandidate);
            VoteCommand = new AsyncCommand(VoteCommandExecuted);
            ClearVoteCommand = new Command(ClearVotes);
            ManifestoCommand = new AsyncCommand<ElectionCandidate>(ExecuteManifestoCommand);
            ShowInfoCommand = new Command(ShowPostInfo);
            CloseCommand = new AsyncCommand(Close);
        }

        #endregion

        #region Methods

        /// <summary>
        /// ElectionId must have a value, otherwise .Value throws; a null PostId makes LoadBallot
        /// return without loading anything.
        /// </summary>
        public async override Task InitialiseAsync(ElectionNavigationParams navigationParams)
        {
            IsBallot = navigationParams.IsBallot;
            currentElectionId = navigationParams.ElectionId.Value;
            await LoadBallot(navigationParams.PostId);
        }

        private async Task LoadBallot(int? postId)
        {
            // With no post id, nothing is loaded and IsBusy is left as it was.
            if(!postId.HasValue)
            {
                return;
            }
            IsBusy = true;
            try
            {
                var ballot = await electionService.GetElectionBallot(currentElectionId, postId.GetValueOrDefault(), IsBallot);
                // A null ballot clears busy and leaves the previous ballot's values in place,
                // which matters when this runs for the next post after a vote.
                if(ballot == null)
                {
                    IsBusy = false;
                    return;
                }
                ballotId = ballot.Id;
                manifestoType = ballot.ManifestoOptions.ViewOption;
                Rubric = ballot.Rubric;
                // A ballot screen starts with nothing selected, so the label starts at Abstain.
                VoteCommandLabel = IsBallot ? AppResources.Abstain : string.Empty;
                abstainMessage = ballot.AbstentionConfirmationText;
                VoteMessage = AppResources.MyVoteFor + ballot.Title;
                ballotType = ballot.BallotType;
                // The word "place" goes through Extensions.Pluralize with the ballot's Places
                // count before being wrapped in parentheses.
                PlacesText = $"({ballot.Places} {Extensions.Pluralize("place", ballot.Places)} available)";
                Title = ballot.Title;
                Description = ballot.Description;
                // The key is the text ShowPostInfoKey followed by the election id, so election 7
                // uses "ShowPostInfoKey7". When nothing is cached, the default is false. The
                // setting therefore applies per election, not per post.
                DontShowAgain = cache.Get($"{"ShowPostInfoKey"}{currentElectionId}", false);
                ShowInfo = !DontShowAgain;
                Candidates = ballot.Candidates;
                // A fresh list keeps selections from the previous post from carrying over when the
                // next ballot loads in place.
                selectedCandidates = new List<ElectionCandidate>();
            }
            catch (Exception ex)
            {
                // Failures are exposed through HasError and ErrorMessage instead of being
                // rethrown, and busy is cleared below.
                HasError = true;
                ErrorMessage = ex.Message;
            }
            IsBusy = false;
        }

        private void ShowPostInfo()
        {
            // Flips the panel, then stores the current DontShowAgain for two days under the same
            // key LoadBallot reads.
            ShowInfo = !ShowInfo;
            cache.Add($"{"ShowPostInfoKey"}{currentElectionId}", DontShowAgain, TimeSpan.FromDays(2));
        }

        async Task VoteCommandExecuted()
        {
            bool submitVote;
            // With any selection, the confirm page receives the list and returns true only when
            // the user confirms.
            if (selectedCandidates.Any())
            {
                submitVote = await NavigationService.NavigateToAsync<ElectionConfirmVoteViewModel, List<ElectionCandidate>, bool>(selectedCandidates, true);
            }
            else
            {
                // With no selection, the vote is an abstention, confirmed through a yes/no page
                // that shows the ballot's own abstention text.
                var areYouSure = new AreYouSure
                {
                    Message = abstainMessage,
                    NoCommandLabel = AppResources.Cancel,
                    YesCommandLabel = AppResources.Abstain
                };
                submitVote = await NavigationService.NavigateToAsync<AreYouSureViewModel, AreYouSure, bool>(areYouSure, true);
            }
            if (submitVote)
            {
                IsBusy = true;
                try
                {
                    // Preferences are numbered from 1 in list order. For selections [B, A], B gets
                    // 1 and A gets 2. An empty list sends an empty Preferences array, which is how
                    // an abstention is submitted.
                    var postion = 0;
                    var ballot = new ElectionVoteCard
                    {
                        Preferences = selectedCandidates.Select(candidate => new ElectionSelectedCandidate
                        {
                            CandidateId = candidate.Id,
                            Preference = ++postion
                        }).ToArray(),
                    };
                    var responseMessage = await electionService.VoteForElectionPost(currentElectionId, ballotId, ballot);

                    // If the service returns the id of a next post, this same view reloads in
                    // place for it; otherwise the screen closes.
                    if(responseMessage.NextId.HasValue)
                    {
                        await LoadBallot(responseMessage.NextId);
                    }
                    else
                    {
                        await NavigationService.NavigateBackAsync();
                    }
                }
                catch (Exception ex)
                {
                    // A failed vote is shown in a popup and reported to analytics; busy is cleared
                    // afterwards in either case.
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { IsSuccess = false, Text = ex.Message });
                    analyticsService.TrackException(ex);
                }
                IsBusy = false;
            }
        }

        async Task ExecuteManifestoCommand(ElectionCandidate candidate)
        {
            // AppView opens the in-app manifesto page with only the candidate id. Any other view
            // type opens a web view at the candidate's ManifestoUrl.
            if (manifestoType == ElectionManifestoViewType.AppView)
            {
                await NavigationService.NavigateToAsync<ElectionManifestoViewModel, ElectionNavigationParams>(
                    new ElectionNavigationParams
                    {
                        CandidateId = candidate.Id
                    });
            }
            else
            {
                var bundle = new ParameterString
                {
                    ParameterValue = candidate.ManifestoUrl
                };
                await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(bundle);
            }
        }


        private void SelectCandidate(ElectionCandidate candidate)
        {
            // Null taps and taps on a non-ballot screen change nothing.
            if (candidate == null || !IsBallot)
            {
                return;
            }

            // Fptp allows one choice. Every other candidate is cleared and the tapped one toggled,
            // so selectedCandidates ends with one entry or none. SelectedText is set to the same
            // fixed marker each time.
            if(ballotType == ElectionBallotType.Fptp)
            {
                Candidates.Where(c => c.Id != candidate.Id).ToList().ForEach(c => c.Selected = false);
                candidate.Selected = !candidate.Selected;
                candidate.SelectedText = "\uF12C";
                selectedCandidates = candidate.Selected ? new List<ElectionCandidate> { candidate } : new List<ElectionCandidate>();
            }
            else if(ballotType == ElectionBallotType.Stv)
            {
                // Stv is ranked. The tapped candidate is toggled and appended to or removed from
                // selectedCandidates, so list order is ranking order.
                candidate.Selected = !candidate.Selected;
                // This count is only provisional; the loop below overwrites the text of every
                // selected candidate.
                candidate.SelectedText = Candidates.Count(p => p.Selected).ToString();

                if (candidate.Selected)
                {
                    selectedCandidates.Add(candidate);
                }
                else
                {
                    selectedCandidates.Remove(candidate);
                }

                // Each selected candidate is renumbered to its position in selectedCandidates plus
                // one. For example, picking A, B and C gives 1, 2, 3; then deselecting A gives B 1
                // and C 2.
                foreach (var selectedcandidate in Candidates.Where(p => p.Selected).ToList())
                {
                    selectedcandidate.SelectedText =
                        string.Empty + (selectedCandidates.FindIndex(c => c.Id == selectedcandidate.Id) + 1).ToString();
                }
            }

           
            // The label and the reset button follow the candidates' Selected flags rather than
            // selectedCandidates.
            var hasVotes = Candidates.Any(p => p.Selected);

            VoteCommandLabel = hasVotes ? AppResources.Cast_Vote : AppResources.Abstain;
            ClearVoteCommandVisible = hasVotes;
        }

        private void ClearVotes()
        {
            // Only the Selected flags are reset; each candidate's SelectedText keeps its last
            // value.
            Candidates.ForEach(c => c.Selected = false);
            selectedCandidates = new List<ElectionCandidate>();
            VoteCommandLabel = AppResources.Abstain;
            ClearVoteCommandVisible = false;
        }

        /// <summary>
        /// Leaves the screen without submitting anything.
        /// </summary>
        async Task Close() => await NavigationService.NavigateBackAsync();
       
        #endregion
    }
}
