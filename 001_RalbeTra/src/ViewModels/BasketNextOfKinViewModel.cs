/*
 * Collects emergency contact details during checkout and submits them together with the basket's
 * agreements. Each time the view appears, LoadContent fetches the agreement data and form
 * settings, fills the labels, hints and values, and stores the transaction id and agreement list.
 * The four value setters re-check whether every field has text and enable ContinueCommand only
 * then. On continue, the form is validated, the details and agreement ids are sent together, and
 * on success ShowNextViewModel is called with agreements marked done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Basket;
using RalbeTra.Validation;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class BasketNextOfKinViewModel : BasketNavigationViewModel
    {
        private readonly IApplicationService applciationService;
        private readonly IAnalyticsService analyticsService;
        private readonly IBasketService basketService;

        /// <summary>
        /// Filled by LoadContent and read by ToBasketAgreementObject; null until a load gets that
        /// far.
        /// </summary>
        IList<Agreement> agreements;

        private string email;
        private string name;
        private string number;
        private string relationship;
        private string transactionId;
        private string emailHint;
        private string emailLabel;
        private string nameHint;
        private string nameLabel;
        private string numberHint;
        private string numberLabel;
        private string relationshipHint;
        private string relationshipLabel;
        private string introText;
        /// <summary>
        /// Read by the command's can-execute check; starting at false keeps Continue disabled until
        /// all four fields have text.
        /// </summary>
        private bool canExecuteContinueCommand = false;

        public string CheckoutButtonLabel => AppResources.Proceed_To_Checkout;

        public BasketNextOfKinViewModel(IBasketService basketService,
                                        IApplicationService applicationService,
                                        IAnalyticsService analyticsService)
        : base(basketService)
        {
            this.basketService = basketService;
            this.applciationService = applicationService;
            this.analyticsService = analyticsService;

            // The second argument is the can-execute check, which reads the flag kept by
            // CommandRaiseCanExecuteChanged.
            ContinueCommand = new AsyncCommand(ExecuteContinueCommand, x => canExecuteContinueCommand);
        }

        public string NameLabel
        {
            get => nameLabel;
            set => SetProperty(ref nameLabel, value);
        }

        public string NameHint
        {
            get => nameHint;
            set => SetProperty(ref nameHint, value);
        }

        public string Name
        {
            get => name;
            // Name, Relationship, Number and Email each run CanExecuteCommand through onChanged,
            // so typing in any of them can enable or disable Continue.
            set => SetProperty(ref name, value, onChanged: CanExecuteCommand);
        }

        public string RelationshipLabel
        {
            get => relationshipLabel;
            set => SetProperty(ref relationshipLabel, value);
        }

        public string RelationshipHint
        {
            get => relationshipHint;
            set => SetProperty(ref relationshipHint, value);
        }

        public string Relationship
        {
            get => relationship;
            set => SetProperty(ref relationship, value, onChanged: CanExecuteCommand);
        }

        public string NumberLabel
        {
            get => numberLabel;
            set => SetProperty(ref numberLabel, value);
        }

        public string NumberHint
        {
            get => numberHint;
            set => SetProperty(ref numberHint, value);
        }

        public string Number
        {
            get => number;
            set => SetProperty(ref number, value, onChanged: CanExecuteCommand);
        }

        public string EmailLabel
        {
            get => emailLabel;

            set => SetProperty(ref emailLabel, value);
        }

        public string EmailHint
        {
            get => emailHint;

            set => SetProperty(ref emailHint, value);
        }

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value, onChanged: CanExecuteCommand);
        }

        public string IntroText
        {
            get => introText;
            set => SetProperty(ref introText, value);
        }

        public AsyncCommand ContinueCommand { get; }

        /// <summary>
        /// Runs on every appearance, so returning to this page reloads the form and replaces typed
        /// values with the server's; anything escaping LoadContent goes to analytics.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            LoadContent().SafeFireAndForget(ex => analyticsService.TrackException(ex));
        }

        /// <summary>
        /// Both requests finish before any field is set, so a failure in either leaves the form as
        /// it was.
        /// </summary>
        public async Task LoadContent()
        {
            IsBusy = true;

            try
            {
                BasketAgreement result = await basketService.LoadBasketAgreements().ConfigureAwait(false);

                ApiSettings settings = await applciationService.Settings().ConfigureAwait(false);

                // A basket with no agreements may come without a list. The extra entry with
                // SubmissionId 1 is appended to what the server returned, so it is also sent back
                // on submit.
                agreements = result.Agreements ?? new List<Agreement>();
                agreements.Add(new Agreement { SubmissionId = 1 });

                var nokFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.EmergencyContactInfo);

                // The title and intro text come from the emergency contact block; if the response
                // has none, this throws and the catch leaves the rest of the form unfilled.
                Title = result.EmergencyContactInfo.Title;

                transactionId = result.TransactionId;
                IntroText = result.EmergencyContactInfo.Text;

                NameLabel = GetFieldLabel(nokFields, ApiSettings.FormFields.ContactName);
                NameHint = GetFieldHint(nokFields, ApiSettings.FormFields.ContactName);
                // Setting the values after the labels runs CanExecuteCommand once per field, and
                // Continue turns on once all four loaded values are non-empty.
                Name = result.EmergencyContactInfo.Name;

                RelationshipLabel = GetFieldLabel(nokFields, ApiSettings.FormFields.Relationship);
                RelationshipHint = GetFieldHint(nokFields, ApiSettings.FormFields.Relationship);
                Relationship = result.EmergencyContactInfo.Relationship;

                NumberLabel = GetFieldLabel(nokFields, ApiSettings.FormFields.ContactPhone);
                NumberHint = GetFieldHint(nokFields, ApiSettings.FormFields.ContactPhone);
                Number = result.EmergencyContactInfo.PhoneNumber;

                EmailLabel = GetFieldLabel(nokFields, ApiSettings.FormFields.ContactEmail);
                EmailHint = GetFieldHint(nokFields, ApiSettings.FormFields.ContactEmail);
                Email = result.EmergencyContactInfo.EmailAddress;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Example: with Name, Relationship and Number filled but Email empty the result is false,
        /// and Continue stays disabled.
        /// </summary>
        internal void CanExecuteCommand()
        {
            var canContinue = !string.IsNullOrEmpty(Name);

            if (string.IsNullOrEmpty(Relationship))
                canContinue = false;
            if (string.IsNullOrEmpty(Number))
                canContinue = false;
            if (string.IsNullOrEmpty(Email))
                canContinue = false;


            CommandRaiseCanExecuteChanged(canContinue);
        }

        internal void CommandRaiseCanExecuteChanged(bool flag)
        {
            // Raising only on a real change avoids repeated can-execute notifications while the
            // fields are set one after another.
            if (canExecuteContinueCommand == flag )
                return;

            canExecuteContinueCommand = flag;

            // LoadContent sets the values after ConfigureAwait(false), so this can run off the
            // main thread; the raise is posted to the main thread.
            Device.BeginInvokeOnMainThread(() => ContinueCommand.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Busy stays on for the whole submit and any navigation it triggers.
        /// </summary>
        internal async Task ExecuteContinueCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            // Validation runs on the view model itself; on failure nothing is sent.
            ValidationResult validationResult = ValidationController.Validate(this);
            if (!validationResult.IsValid)
            {
                AddError(validationResult);
            }
            else
            {
                try
                {
                    BasketAgreement submission = ToBasketAgreementObject();

                    SubmissionStatus result = await basketService.SubmitAgreements(submission).ConfigureAwait(false);

                    // The status is cast straight to ApiStatus, so only the Success value moves
                    // on; anything else shows the server's message.
                    if ((ApiStatus)result.SubmissionRequirementStatus.Status == ApiStatus.Success)
                    {
                        // fromAgreements true skips the customisation and submission steps, so the
                        // next page is checkout unless the basket still has unmet requirements.
                        await ShowNextViewModel(fromAgreements: true).ConfigureAwait(false);
                    }
                    else
                    {
                        // A failed status shows the server's text, and the page stays open for
                        // changes.
                        String messageResult = result.SubmissionRequirementStatus.Message;

                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                                    new Message { Text = messageResult });
                    }
                }
                catch (Exception ex)
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                                            new Message { Text = AppResources.Checkout_ErrorUnknown, IsSuccess = false });

                    analyticsService.TrackException(ex);
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Each stored agreement is sent with its SubmissionId as Id, including the entry with
        /// SubmissionId 1 added on load; if no load got that far, Agreements is null.
        /// </summary>
        BasketAgreement ToBasketAgreementObject()
        {
            var basketAgreement = new BasketAgreement()
            {
                EmergencyContactInfo = new EmergencyContactInfo()
                {
                    Name = Name,
                    Relationship = Relationship,
                    PhoneNumber = Number,
                    EmailAddress = Email,
                },
                Agreements = agreements?.Select(x => new Agreement
                {
                    Id = x.SubmissionId
                }).ToList(),
                TransactionId = transactionId
            };

            return basketAgreement;
        }
    }
}
