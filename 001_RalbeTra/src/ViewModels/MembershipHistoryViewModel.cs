using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Member;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Membership History View Model
    /// </summary>
    /// <seealso cref="RalbeTra.ViewModels.Base.ViewModelBase{System.String}" />
    public class MembershipHistoryViewModel : ViewModelBase<string>
    {
        private readonly IAnalyticsService analyticsService;
        private readonly IMemberService memberService;
        private List<MembershipHistoryListItem> items;
        private string noContentLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MembershipHistoryViewModel" /> class.
        /// </summary>
        /// <param name="memberService">The member service.</param>
        /// <param name="analyticsService">The analytics service.</param>
        public MembershipHistoryViewModel(IMemberService memberService, IAnalyticsService analyticsService)
        {
            this.memberService = memberService;
            this.analyticsService = analyticsService;

            ItemSelectedCommand = new AsyncCommand<MembershipHistoryListItem>(ExecuteItemSelectedCommand);
        }

        /// <summary>
        /// Gets the item selected command.
        /// </summary>
        /// <value>
        /// The item selected command.
        /// </value>
        public AsyncCommand<MembershipHistoryListItem> ItemSelectedCommand { get; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public List<MembershipHistoryListItem> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        /// <summary>
        /// Gets or sets the no content label.
        /// </summary>
        /// <value>
        /// The no content label.
        /// </value>
        public string NoContentLabel
        {
            get => noContentLabel;
            set => SetProperty(ref noContentLabel, value);
        }

        /// <summary>
        /// Initialises the asynchronous.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public override async Task InitialiseAsync(string parameter)
        {
            // The parameter is only used as the page title.
            Title = parameter;

            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
#pragma warning disable CA1031 // Do not catch general exception types
                List<MembershipHistoryListItem> items = await memberService.Memberships().ConfigureAwait(false);
#pragma warning restore CA1031 // Do not catch general exception types
                Items = items;

                // The list returned by Memberships is assumed non-null here; a null list throws
                // and is only tracked, leaving the no-content text unset.
                if (!Items.Any())
                {
                    NoContentLabel = AppResources.General_NoContent;
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            // Both indicators are cleared after success or failure.
            IsRefreshing = false;
            IsBusy = false;
        }

        internal async Task ExecuteItemSelectedCommand(MembershipHistoryListItem item)
        {
            // If the item or its organisation is null, Id 0 is passed and the detail page still
            // opens.
            var parameter = new ParameterId { Id = item?.Organisation?.Id ?? 0 };
            await NavigationService.NavigateToAsync<OrganisationDetailViewModel, ParameterId>(parameter);
        }
    }
}
