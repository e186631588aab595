/*
 * Walks the member through the basket's agreements one at a time before checkout. InitialiseAsync
 * loads the agreements, the transaction id and whether emergency contact details exist, then shows
 * the first agreement. Each accept marks the shown agreement as agreed and moves to the next.
 * After the last one, the flow goes to the next-of-kin screen when emergency contact info came
 * back; otherwise it submits the agreements here and either moves on or shows the returned
 * message. Cancel just navigates back.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using System;
using RalbeTra.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class BasketAgreementsViewModel : BasketNavigationViewModel
    {
        private readonly IBasketService basketService;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// The agreement currently on screen. It is null once the list has been stepped past its
        /// end, or when no agreements were loaded.
        /// </summary>
        private Agreement activeTerms;
        /// <summary>
        /// Captured at load time; it decides whether finishing the agreements leads to the
        /// next-of-kin screen instead of submitting here.
        /// </summary>
        private bool hasEmergencyContactInfo;
        private string transactionId;
        private string agreementTitle;
        private string confirmationText;
        private string termsText;
        private List<Agreement> agreements;

        public BasketAgreementsViewModel(
            IBasketService basketService,
            IAnalyticsService analyticsService) : base(basketService)
        {
            this.basketService = basketService;
            this.analyticsService = analyticsService;

            Title = AppResources.Agreements;

            AcceptCommand = new AsyncCommand(AcceptTermsExecuted);
            CancelCommand = new AsyncCommand(CancelTermsExecuted);
        }

        public AsyncCommand AcceptCommand { get; }
        public AsyncCommand CancelCommand { get; }

        public string AcceptCommandTitle => AppResources.Accept;
        public string CancelCommandTitle => AppResources.Cancel;

        public string AgreementTitle
        {
            get => agreementTitle;
            set => SetProperty(ref agreementTitle, value);
        }

        public string ConfirmationText
        {
            get => confirmationText;
            set => SetProperty(ref confirmationText, value);
        }

        public string TermsText
        {
            get => termsText;
            set => SetProperty(ref termsText, value);
        }

        /// <summary>
        /// Any load failure is tracked and leaves the texts empty. This includes a null agreement
        /// collection, which makes ToList throw.
        /// </summary>
        public override async Task InitialiseAsync()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                var result = await basketService.LoadBasketAgreements().ConfigureAwait(false);

                transactionId = result.TransactionId;
                hasEmergencyContactInfo = result.EmergencyContactInfo != null;
                agreements = result.Agreements.ToList();
                activeTerms = agreements?.FirstOrDefault();
                if (activeTerms != null)
                {
                    AgreementTitle = activeTerms.Title;
                    TermsText = activeTerms.Text;
                    ConfirmationText = activeTerms.ConfirmationText;
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Example with agreements A, B and C: loading shows A. The first accept flags A and shows
        /// B, the second flags B and shows C, and the third flags C and, when NextOf yields null,
        /// runs the completion branch.
        /// </summary>
        private async Task AcceptTermsExecuted()
        {
            IsBusy = true;

            if (activeTerms != null)
            {
                activeTerms.RequiresAgreement = false;
            }

            activeTerms = agreements?.NextOf(activeTerms);

            if (activeTerms != null)
            {
                AgreementTitle = activeTerms?.Title;
                TermsText = activeTerms?.Text;
                ConfirmationText = activeTerms?.ConfirmationText;
            }
            else
            {
                if (hasEmergencyContactInfo)
                {
                    await NavigationService.NavigateToAsync<BasketNextOfKinViewModel>();
                }
                else
                {
                    try
                    {
                        // Every loaded agreement is sent, with its SubmissionId placed in Id,
                        // together with the transaction id captured at load.
                        var agreements = new BasketAgreement
                        {
                            Agreements = this.agreements.Select(x => new Agreement { Id = x.SubmissionId }).ToList(),
                            TransactionId = transactionId
                        };
                        var result = await basketService.SubmitAgreements(agreements);

                        // Only a Complete status continues. Any other status, or a null result,
                        // shows the server's message (possibly null) in a popup and keeps the user
                        // on this screen.
                        if (result?.SubmissionRequirementStatus?.Status == SubmissionRequirement.Complete)
                        {
                            await ShowNextViewModel(false, true, false).ConfigureAwait(false);
                        }
                        else
                        {
                            string message = result?.SubmissionRequirementStatus?.Message;
                            await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = message });
                        }
                    }
                    catch (Exception ex)
                    {
                        // A thrown submission shows a generic checkout error popup before the
                        // exception is tracked.
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                            new Message { Text = AppResources.Checkout_ErrorUnknown, IsSuccess = false }
                            );
                        analyticsService.TrackException(ex);
                    }
                }
            }

            // IsBusy is cleared after every branch, once any awaited navigation or popup call has
            // returned.
            IsBusy = false;
        }

        private async Task CancelTermsExecuted()
        {
            await NavigationService.NavigateBackAsync();
        }
    }
}
