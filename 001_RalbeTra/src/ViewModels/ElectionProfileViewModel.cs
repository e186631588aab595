/*
 * Shows and saves the voter profile for one election. Prepare picks the button label,
 * InitialiseAsync loads the help text and self-definition items and records in the cache that the
 * profile has been seen, and UpdateCommand posts the items back. A caller waiting on the bool
 * result gets true only after a successful save.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Election;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class ElectionProfileViewModel : ViewModelBase<ElectionNavigationParams, bool>
    {
        readonly IElectionService electionService;
        readonly IAnalyticsService analyticsService;
        readonly ICache cache;

        int electionId;
        string description;
        List<SelfDefinition> items;
        string updateCommandLabel;

        public ElectionProfileViewModel(
            IElectionService electionService,
            IAnalyticsService analyticsService,
            ICache cache)
        {
            this.electionService = electionService;
            this.analyticsService = analyticsService;
            this.cache = cache;
            Title = AppResources.ElectionProfile_Title;

            UpdateCommand = new AsyncCommand(UpdateCommandExecuted);
        }

        #region Properties
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public List<SelfDefinition> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        public AsyncCommand UpdateCommand { get; }

        public string UpdateCommandLabel
        {
            get => updateCommandLabel;
            set => SetProperty(ref updateCommandLabel, value);
        }

        #endregion
        public override async Task InitialiseAsync(ElectionNavigationParams navigationParams)
        {
            IsBusy = true;

            // ElectionId must have a value here, since Value is read directly; referendum ids are
            // not handled.
            electionId = navigationParams.ElectionId.Value;

            try
            {
                var profile = await electionService.GetElectionProfile(electionId).ConfigureAwait(false);

                Description = profile?.HelpText;
                Items = profile?.SelfDefinitions;

                // Written for two days under the key ElectionPostViewModel reads, so opening this
                // page once counts as reviewing the profile even if nothing is saved; it is
                // skipped if the fetch throws.
                cache.Add($"ReviewedElectionProfileKey{electionId}", true, TimeSpan.FromDays(2));
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        public override void Prepare(ElectionNavigationParams navigationParams)
        {
            // ContinueToBallot only chooses the update-and-continue label instead of the plain
            // update label; saving and closing work the same either way.
            UpdateCommandLabel = navigationParams.ContinueToBallot ? AppResources.ElectionProfile_UpdateAndContinue : AppResources.ElectionProfile_Update;
        }

        #region Event Handlers
        internal async Task UpdateCommandExecuted()
        {
            IsBusy = true;

            try
            {
                var response = await electionService.PostElectionProfile(electionId, Items).ConfigureAwait(false);

                // A non-empty response is an error message from the service: it is shown in a
                // popup and the page stays open for another try.
                if (!string.IsNullOrEmpty(response))
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { IsSuccess = false, Text = response });
                }
                else
                {
                    // An empty or null response means the save worked; true goes back to the
                    // caller, which StartVoting uses to continue to the ballot.
                    await SetResultAndClose(true);
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
            IsBusy = false;
        }
        #endregion
    }
}
