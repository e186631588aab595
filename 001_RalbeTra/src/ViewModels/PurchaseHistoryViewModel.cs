/*
 * Shows the purchases returned by the member service and opens the transaction detail view for a
 * chosen entry. InitialiseAsync uses its string parameter as the title and then loads the list
 * once; selecting an item navigates with that transaction as the parameter.
 */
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
    public class PurchaseHistoryViewModel : ViewModelBase<string>
    {
        private readonly IAnalyticsService analyticsService;
        private readonly IMemberService memberService;

        private List<Transaction> items;

        public AsyncAwaitBestPractices.MVVM.AsyncCommand<Transaction> ItemSelectedCommand { get; }

        private string noContentLabel;

        public string NoContentLabel
        {
            get => noContentLabel;
            set => SetProperty(ref noContentLabel, value);
        }

        public List<Transaction> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        public PurchaseHistoryViewModel(IMemberService memberService, IAnalyticsService analyticsService)
        {
            this.memberService = memberService;
            this.analyticsService = analyticsService;
            ItemSelectedCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand<Transaction>(ExecuteItemSelectedCommand);
        }

        public override async Task InitialiseAsync(string parameter)
        {
            Title = parameter;

            await LoadItems().ConfigureAwait(false);
        }

        private async Task LoadItems()
        {
            IsBusy = true;

            try
            {
                // On failure the exception is tracked and Items keeps its previous value.
                var items = await memberService.Purchases().ConfigureAwait(false);
                Items = items.ToList();

                // An empty result shows the general no-content text in place of a blank list.
                if (!Items.Any())
                {
                    NoContentLabel = AppResources.General_NoContent;
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            // Both flags are cleared whether loading succeeded or failed.
            IsRefreshing = false;
            IsBusy = false;
        }

        private async Task ExecuteItemSelectedCommand(Transaction transaction)
        {
            await NavigationService.NavigateToAsync<TransactionDetailViewModel, Transaction>(transaction);
        }
    }
}
