/*
 * Shows the basket's customisation questions grouped by product item, checks the required answers
 * and submits them before checkout moves on. InitialiseAsync loads the questions and the
 * transaction id, and ExecuteContinueCommand sends that id back with the answers. The page edits
 * the loaded Customisation objects directly, so the sections shown and the list submitted share
 * the same instances. After a successful submit, the inherited ShowNextViewModel picks the next
 * checkout step and is told that customisations are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using AsyncAwaitBestPractices.MVVM;
using Xamarin.Forms.Internals;

namespace RalbeTra.ViewModels
{
    public class BasketCustomisationViewModel : BasketNavigationViewModel
    {
        private readonly IBasketService basketService;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Kept from the load so the submit goes to the same transaction; null until
        /// InitialiseAsync succeeds.
        /// </summary>
        private string transactionId;
        private List<CustomisationSection> customisations;

        public string ContinueCommandLabel => AppResources.Proceed_To_Checkout;

        public BasketCustomisationViewModel(IBasketService basketService,
                                            IAnalyticsService analyticsService)
            : base(basketService)
        {
            this.basketService = basketService;
            this.analyticsService = analyticsService;

            Title = AppResources.Customisations;
            ContinueCommand = new AsyncCommand(ExecuteContinueCommand);
        }

        public List<CustomisationSection> Customisations
        {
            get => customisations;
            set => SetProperty(ref customisations, value);
        }

        public AsyncCommand ContinueCommand { get; }

        public override async Task InitialiseAsync()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                BasketCustomisations result = await basketService.LoadBasketCustomisations();
                transactionId = result.TransactionId;

                // Groups by the value of all three key fields, so one product bought as item
                // numbers 1 and 2 gives two sections, each with its own questions; LINQ keeps the
                // sections in the order each key first appears.
                List<CustomisationSection> groups = result.Customisations.GroupBy(p => new { p.ProductId, p.ItemNumber, p.ProductName })
                                                   .Select(c => new CustomisationSection
                                                   {
                                                       ProductId = c.Key.ProductId,
                                                       ItemNumber = c.Key.ItemNumber,
                                                       ProductName = c.Key.ProductName,
                                                       Customisations = c.ToList()
                                                   }).ToList();

                Customisations = groups;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);

                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                new Message
                {
                    Text = AppResources.Checkout_ErrorUnknown,
                    IsSuccess = false
                });
            }

            // Reached after a failure too, so the busy indicator is always cleared; Customisations
            // stays null if loading failed, and continuing then submits no answers.
            IsBusy = false;
        }

        /// <summary>
        /// Checks every required answer, then submits all answers in one request with the stored
        /// transaction id; nothing is sent while any required answer fails.
        /// </summary>
        private async Task ExecuteContinueCommand()
        {
            IsBusy = true;

            var valid = true;
            // Starts empty so the catch below can restore markers even when the failure comes
            // before the "Other" answers are collected.
            var others = new List<Customisation>();

            // Flattens the sections back into the same Customisation objects the view is bound to,
            // so the HasError flags set below show on screen; this local list hides the field of
            // the same name.
            List<Customisation> customisations = Customisations?.SelectMany(p => p.Customisations).ToList() ?? new List<Customisation>();

            // The loop does not stop at the first failure, so every field's error flag is updated
            // in one pass.
            foreach (Customisation c in customisations)
            {
                // A required field fails when empty, or when "Other" is chosen with no free text;
                // a field that passes is cleared of any earlier error.
                if (c.IsRequired)
                {
                    c.HasError = false;

                    if (string.IsNullOrEmpty(c.Value))
                    {
                        valid = false;

                        c.HasError = true;
                    }
                    else if (string.Equals(c.Value, AppResources.Other))
                    {
                        if (string.IsNullOrEmpty(c.ValueForOther))
                        {
                            valid = false;

                            c.HasError = true;
                        }
                    }
                }
                else
                {
                    c.HasError = false;
                }
            }

            if (valid)
            {
                try
                {
                    // Replaces the "Other" marker with the typed text before submitting, so the
                    // server gets the free text and not the option label. This changes the bound
                    // objects in place, so the marker is put back once the answers are sent.
                    others = customisations.Where(p => string.Equals(p.Value, AppResources.Other)).ToList();
                    others.ForEach(c => c.Value = c.ValueForOther);

                    BasketCustomisationResult result = await basketService.SubmitCustomisations(new BasketCustomisations
                    {
                        TransactionId = transactionId,
                        Customisations = customisations
                    });
                    // Restored only after the await returns; if an exception is thrown, the catch
                    // restores it instead.
                    others.ForEach(c => c.Value = AppResources.Other);

                    // A null result gives a null status, which is not Success, so it takes the
                    // popup branch with no text.
                    if ((ApiStatus?)result?.Status == ApiStatus.Success)
                    {
                        // fromCustomisation keeps ShowNextViewModel from sending the user back to
                        // this page while the basket still reports customisations.
                        await ShowNextViewModel(fromCustomisation: true);
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                        new Message
                        {
                            Text = result?.Message,
                            IsSuccess = false
                        });
                    }
                }
                catch (Exception ex)
                {
                    others.ForEach(c => c.Value = AppResources.Other);
                    analyticsService.TrackException(ex);

                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                    new Message
                    {
                        Text = AppResources.Checkout_ErrorUnknown,
                        IsSuccess = false
                    });
                }
            }
            else
            {
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                new Message
                {
                    Text = AppResources.Mandatory_Fields_Empty,
                    IsSuccess = false
                });
            }

            IsBusy = false;
        }
    }
}
