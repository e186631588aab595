/*
 * Drives the voting page for one referendum motion. InitialiseAsync records the referendum id and
 * loads the motion's ballot, filling Rubric, Title, Description and Choices. Tapping a choice
 * makes it the selection and shows the cast-vote label. Voting first awaits a true/false answer
 * from the confirmation page, then posts the selected choice's code. If the service reply names a
 * next motion, that motion is loaded into this same page; otherwise the page navigates back.
 */
using System;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using Plugin.Calendars.Abstractions;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class ReferendumBallotViewModel : ViewModelBase<ElectionNavigationParams>
    {
        private readonly IElectionService electionService;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Set once in InitialiseAsync and used both for loading ballots and for posting votes.
        /// </summary>
        private int currentReferendumId;
        private bool showInfo;
        private bool isBallot;
        private bool hasError;
        private string errorMessage;
        private string rubric;
        private string description;
        private List<MotionChoice> choices;
        private string voteCommandLabel;
        /// <summary>
        /// Updated on every LoadBallot call, including the follow-up load after a vote, so the next
        /// post targets the motion currently shown.
        /// </summary>
        private int motionId;

        public ReferendumBallotViewModel(IElectionService electionService, IAnalyticsService analyticsService)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;
            SelectChoiceCommand = new Command<MotionChoice>(p => this.SelectChoice(p));
            VoteCommand = new AsyncCommand(VoteCommandExecuted);
            ShowInfoCommand = new Command(() => ShowInfo = !ShowInfo);
            ArgumentCommand = new AsyncCommand<MotionChoice>(this.ExecuteArgumentCommand);
            ArgumentCommandLabel = AppResources.ArgumentCommand;
        }

        public AsyncCommand VoteCommand { get; }

        public Command ShowInfoCommand { get; }

        public Command<MotionChoice> SelectChoiceCommand { get; }

        public string ArgumentCommandLabel { get; }

        public AsyncCommand<MotionChoice> ArgumentCommand { get; }

        public bool ShowInfo
        {
            get => showInfo;
            set => SetProperty(ref showInfo, value);
        }

        public bool IsBallot
        {
            get => isBallot;
            set => SetProperty(ref isBallot, value);
        }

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

        public string Rubric
        {
            get => rubric;
            set => SetProperty(ref rubric, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public List<MotionChoice> Choices
        {
            get => choices;
            set => SetProperty(ref choices, value);
        }

        public string VoteCommandLabel
        {
            get => voteCommandLabel;
            set => SetProperty(ref voteCommandLabel, value);
        }

        public override async Task InitialiseAsync(ElectionNavigationParams navigationParams)
        {
            IsBallot = navigationParams.IsBallot;
            // The caller must set ReferendumId, because reading Value of an empty nullable throws.
            currentReferendumId = navigationParams.ReferendumId.Value;

            await this.LoadBallot(navigationParams.MotionId);
        }

        private async Task LoadBallot(int? id)
        {
            // Without a motion id nothing is loaded and IsBusy is left untouched.
            if (id == null)
            {
                return;
            }

            motionId = id.Value;

            IsBusy = true;

            try
            {
                var ballot = await electionService.GetReferendumBallot(currentReferendumId, motionId).ConfigureAwait(false);

                // A missing ballot leaves the previously shown fields in place.
                if (ballot == null)
                {
                    IsBusy = false;
                    return;
                }

                Rubric = ballot.Rubric;
                Title = ballot.Title;
                Description = ballot.Description;
                // Copied into a List so SelectChoice can use ForEach.
                Choices = ballot.Choices.ToList();
            }
            catch (Exception ex)
            {
                // Load failures are surfaced through HasError and ErrorMessage rather than through
                // a popup.
                HasError = true;
                ErrorMessage = ex.Message;
            }

            IsBusy = false;
        }

        private void SelectChoice(MotionChoice motionChoice)
        {
            // Every choice is cleared first. So when the tapped choice belongs to Choices, the
            // toggle below always leaves it selected, and it is the only selection.
            this.Choices.ForEach(c => c.Selected = false);
            motionChoice.Selected = !motionChoice.Selected;
            motionChoice.SelectedText = "\uF12C";
            // The vote label stays empty while nothing is selected.
            this.VoteCommandLabel = this.Choices.Any(p => p.Selected) ? AppResources.Cast_Vote : string.Empty;
        }

        private async Task ExecuteArgumentCommand(MotionChoice choice)
        {
            if (choice == null)
            {
                return;
            }

            // Opens the manifesto page, using the choice's text as title and passing its Argument.
            var command = new ElectionNavigationParams
            {
                Title = choice.Choice,
                Argument = choice.Argument
            };

            await NavigationService.NavigateToAsync<ElectionManifestoViewModel, ElectionNavigationParams>(command);
        }

        private async Task VoteCommandExecuted()
        {
            IsBusy = true;

            try
            {
                var selectedChoice = this.Choices.FirstOrDefault(p => p.Selected);

                // All Choices are !Selected
                if (selectedChoice == null)
                {
                    IsBusy = false;
                    return;
                }

                // Waits for the confirmation page to close with its bool result. Cancelling yields
                // false, and nothing is posted.
                var submitVote = await NavigationService.NavigateToAsync<ReferendumConfirmViewModel, MotionChoice, bool>(selectedChoice, true).ConfigureAwait(false);

                if (!submitVote)
                {
                    IsBusy = false;
                    return;
                }

                // Only the selected choice's Code is sent.
                var dto = new ReferendumVote
                {
                    Choice = new Choice
                    {
                        Code = selectedChoice.Code
                    }
                };

                var responseMessage = await this.electionService.VoteForReferendumPost(currentReferendumId, motionId, dto).ConfigureAwait(false);

                // A NextId means another motion follows. LoadBallot replaces the ballot and
                // motionId, so the user votes again on this page.
                if (responseMessage.NextId != null)
                {
                    await LoadBallot(responseMessage.NextId).ConfigureAwait(false);
                }
                else
                {
                    await NavigationService.NavigateBackAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure while confirming, posting or reloading shows an error popup with the
                // exception message and is tracked.
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { IsSuccess = false, Text = ex.Message });
                this.analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }
    }
}
