/*
 * Drives the invite-request screen. Form texts come from API settings, and the typed identifier is
 * sent to the member service. The reply shows a confirmation, starts a web sign-in whose returned
 * code leads to the invited screen, or raises an error popup. Settings come from the cache when
 * present; otherwise they are fetched in the background and applied through the bound properties.
 * IsBusy and the private canExecuteRegisterCommand flag together gate RegisterCommand while a
 * request runs. Help and privacy commands open a web view with URLs taken from the same settings.
 */
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Member;
using RalbeTra.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Humanizer;
using RalbeTra.Services.Application;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;

namespace RalbeTra.ViewModels
{
    public class RequestInviteViewModel : ViewModelBase
    {
        private readonly IMemberService memberService;
        private readonly IApplicationService applicationService;
        private readonly IAnalyticsService analyticsService;
        private readonly ICache cache;

        private string privacyLinkUrl;
        private string helpLinkUrl;

        /// <summary>
        /// Last enabled state announced for RegisterCommand. Because it starts at false, the first
        /// query that finds the command enabled raises CanExecuteChanged once.
        /// </summary>
        private bool canExecuteRegisterCommand = false;

        public RequestInviteViewModel(IMemberService memberService, IApplicationService applicationService, IAnalyticsService analyticsService, ICache cache)
        {
            
            this.memberService = memberService;
            this.applicationService = applicationService;
            this.analyticsService = analyticsService;
            this.cache = cache;

            PrivacyCommand = new AsyncCommand(ExecutePrivacyCommand);
            RegisterCommand = new AsyncCommand(ExecuteRegisterCommand, CanExecuteRegisterCommand);
            HelpCommand = new AsyncCommand(ExecuteHelpCommand);
            HaveCodeCommand = new AsyncCommand(ExecuteHaveCodeCommand);
            TryAgainCommand = new Command(ExecuteTryAgainCommand);

            // Cached settings are applied synchronously, so the texts are set before the
            // constructor returns. The mapping below must match the one in LoadValuesFromSettings,
            // which does the same for fetched settings.
            var settings = cache.Get<ApiSettings>("ApiSettingsKey");
            if (settings != null)
            {
                var requestInviteFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.RequestInvite);
                SuppliedInfoLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.InfoTextBox);
                SuppliedInfoHint = GetFieldHint(requestInviteFields, ApiSettings.FormFields.InfoTextBox);
                RegisterCommandLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.SubmitButton);
                Title = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.Title);
                IntroText = GetFieldGroupHelpText(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.RequestInvite);
                HelpButtonLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.NeedHelpButton);
                var privacyLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.PrivacyLinkText);
                // A label equal to the literal "Label not found" is treated as missing and
                // blanked, so the privacy button shows no placeholder text. The other labels are
                // used as returned.
                PrivacyButtonLabel = privacyLabel != "Label not found"
                    ? privacyLabel
                    : string.Empty;
                SuccessMessage = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.ConfirmationMessage);
                TryAgainCommandLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.TryAgainButton);
                HaveCodeCommandLabel = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.HaveCodeButton);
                // Both link URLs are stored as field labels in the settings, so they are read with
                // GetFieldLabel. They are kept private for the help and privacy commands.
                privacyLinkUrl = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.PrivacyLinkUrl);
                helpLinkUrl = GetFieldLabel(requestInviteFields, ApiSettings.FormFields.NeedHelpButtonUrl);
            }
            else
            {
                // Fire-and-forget: the constructor does not wait for the fetch, and the labels are
                // raised through SetProperty when it completes; a failed fetch is reported.
                LoadValuesFromSettings().SafeFireAndForget(ex => analyticsService.TrackException(ex));
            }
        }

        // Variable fields
        string registerCommandLabel;
        public string RegisterCommandLabel
        {
            get => registerCommandLabel;
            set => SetProperty(ref registerCommandLabel, value);
        }

        string suppliedInfo;
        /// <summary>
        /// The e-mail address or student id typed into the request form.
        /// </summary>
        public string SuppliedInfo { get => suppliedInfo; set => SetProperty(ref suppliedInfo, value); }

        string suppliedInfoHint;
        public string SuppliedInfoHint
        {
            get => suppliedInfoHint;
            set => SetProperty(ref suppliedInfoHint, value);
        }

        string suppliedInfoLabel;
        public string SuppliedInfoLabel
        {
            get => suppliedInfoLabel;
            set => SetProperty(ref suppliedInfoLabel, value);
        }

        string introText;
        public string IntroText
        {
            get => introText;
            set => SetProperty(ref introText, value);
        }

        bool hasRequested;
        public bool HasRequested
        {
            get => hasRequested;
            set => SetProperty(ref hasRequested, value);
        }

        public AsyncCommand RegisterCommand { get; }

        public AsyncCommand HelpCommand { get; }

        string helpButtonLabel;
        public string HelpButtonLabel
        {
            get => helpButtonLabel;
            set => SetProperty(ref helpButtonLabel, value);
        }

        string privacyButtonLabel;
        public string PrivacyButtonLabel
        {
            get => privacyButtonLabel;
            set => SetProperty(ref privacyButtonLabel, value);
        }

        string successMessage;
        public string SuccessMessage
        {
            get => successMessage;
            set => SetProperty(ref successMessage, value);
        }

        string tryAgainCommandLabel;
        public string TryAgainCommandLabel
        {
            get => tryAgainCommandLabel;
            set => SetProperty(ref tryAgainCommandLabel, value);
        }

        string haveCodeCommandLabel;
        public string HaveCodeCommandLabel
        {
            get => haveCodeCommandLabel;
            set => SetProperty(ref haveCodeCommandLabel, value);
        }

        public Command TryAgainCommand { get; }
        public AsyncCommand HaveCodeCommand { get; }
        public AsyncCommand PrivacyCommand { get; }

        /// <summary>
        /// Enabled only when SuppliedInfo is non-empty and no request is running. It also records
        /// the result so the raise in CommandRaiseCanExecuteChanged fires only on a change, not on
        /// every query.
        /// </summary>
        internal bool CanExecuteRegisterCommand(object param)
        {
            // Example: with IsBusy false and SuppliedInfo "a", flag is true. While a request runs,
            // IsBusy is true, so flag is false whatever was typed.
            var flag = !IsBusy && !string.IsNullOrEmpty(SuppliedInfo);
            // The raise makes the command query this method again. That nested call finds the
            // stored flag unchanged and returns without raising, which ends the cycle.
            CommandRaiseCanExecuteChanged(flag);
            return flag;
        }

        internal async Task ExecuteRegisterCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;
            // Announces the disabled state. The re-query sees IsBusy true, computes false, matches
            // the stored flag and stops there.
            CommandRaiseCanExecuteChanged(false);

            try
            {
                InviteRequest request = new InviteRequest
                {
                    SuppliedInfo = SuppliedInfo,
                };

                RequestInviteResponse response = await memberService.RequestInvite(request);

                if (response.Success)
                {
                    // A non-empty SsoUrl means the invite continues through a browser sign-in. The
                    // sign-in is awaited, so HasRequested below is set only after it ends.
                    if (!string.IsNullOrEmpty(response.SsoUrl))
                    {
                        // The sign-in and the navigation that follows it run on the UI thread.
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            WebAuthenticatorResult authResult = await WebAuthenticator.AuthenticateAsync(
                                new Uri(response.SsoUrl),
                                new Uri(@"mslmobile://"));

                            string code = string.Empty;
                            // If authResult is null, code stays empty. If the key is absent,
                            // TryGetValue sets code to null. Both cases take the error branch
                            // below.
                            authResult?.Properties.TryGetValue("code", out code);

                            if (!string.IsNullOrEmpty(code))
                            {
                                var invitedViewModelParameter = new ParameterInvite { Code = code };

                                await NavigationService.NavigateToAsync<InvitedViewModel, ParameterInvite>(invitedViewModelParameter);
                            }
                            else
                            {
                                string message = string.Empty;
                                authResult?.Properties.TryGetValue("message", out message);

                                // Shows the message returned by the sign-in when there is one,
                                // else the generic registration error.
                                var error = string.IsNullOrEmpty(message)
                                    ? AppResources.RegistrationError
                                    : message;

                                var popup = new Message
                                {
                                    Text = error,
                                    IsSuccess = false
                                };

                                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(popup);
                            }
                        });
                    }

                    // Reached for every successful response, whether or not a sign-in ran or
                    // returned a code. The server's Message replaces the confirmation text loaded
                    // from settings.
                    HasRequested = true;
                    SuccessMessage = response.Message;
                }
                else
                {
                    // An empty or null server message falls back to the generic registration error
                    // text.
                    var error = string.IsNullOrEmpty(response.Message)
                        ? AppResources.RegistrationError 
                        : response.Message;

                    var popup = new Message
                    {
                        Text = error,
                        IsSuccess = false
                    };

                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(popup);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, the sign-in or the navigation lands here. A
                // cancelled WebAuthenticator sign-in surfaces as an exception, so it also shows
                // the generic error and is reported.
                Message popup = new Message
                {
                    Text = AppResources.RegistrationError,
                    IsSuccess = false
                };
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(popup);
                analyticsService.TrackException(ex);
            }

            // Reached after both the handled and the caught paths. Raising with true makes the
            // command re-query CanExecuteRegisterCommand, which recomputes the real state, for
            // example false again if SuppliedInfo is empty.
            IsBusy = false;
            CommandRaiseCanExecuteChanged(true);
        }

        internal async Task ExecuteHelpCommand()
        {
            // The help page opens in the in-app web view, titled with the button's own label.
            ParameterString parameter = new ParameterString
            {
                ParameterValue = helpLinkUrl,
                Title = HelpButtonLabel,
            };

            await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(parameter);
        }

        internal async Task ExecutePrivacyCommand()
        {
            ParameterString parameter = new ParameterString
            {
                ParameterValue = privacyLinkUrl,
                Title = PrivacyButtonLabel,
            };

            await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(parameter);
        }

        private void CommandRaiseCanExecuteChanged(bool flag)
        {
            // Raises only when the stored flag changes. This guard stops the loop between
            // CanExecuteRegisterCommand and RaiseCanExecuteChanged.
            if (canExecuteRegisterCommand == flag) return;
            canExecuteRegisterCommand = flag;
            RegisterCommand.RaiseCanExecuteChanged();
        }

        private void ExecuteTryAgainCommand(object obj)
        {
            // Clearing HasRequested leaves the confirmation state so another request can be made.
            // SuppliedInfo is kept as typed.
            HasRequested = false;
        }

        private async Task ExecuteHaveCodeCommand()
        {
            // Passes a null parameter, so the invited screen opens without the code that the
            // sign-in path supplies.
            await NavigationService.NavigateToAsync<InvitedViewModel, ParameterInvite>(null);
        }

        private async Task LoadValuesFromSettings()
        {
            // Runs detached from the constructor, and its errors reach analytics through the
            // handler given there.
            var settings = await applicationService.Settings(true).ConfigureAwait(false);
            // If the fetch returns null, nothing is assigned and every text and link keeps its
            // default null.
            if (settings != null)
            {
                var registrationFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.RequestInvite);
                SuppliedInfoLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.InfoTextBox);
                SuppliedInfoHint = GetFieldHint(registrationFields, ApiSettings.FormFields.InfoTextBox);
                RegisterCommandLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.SubmitButton);
                Title = GetFieldLabel(registrationFields, ApiSettings.FormFields.Title);
                IntroText = GetFieldGroupHelpText(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.RequestInvite);
                HelpButtonLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.NeedHelpButton);
                var privacyLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.PrivacyLinkText);
                PrivacyButtonLabel = privacyLabel != "Label not found"
                    ? privacyLabel 
                    : string.Empty;
                SuccessMessage = GetFieldLabel(registrationFields, ApiSettings.FormFields.ConfirmationMessage);
                TryAgainCommandLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.TryAgainButton);
                HaveCodeCommandLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.HaveCodeButton);
                privacyLinkUrl = GetFieldLabel(registrationFields, ApiSettings.FormFields.PrivacyLinkUrl);
                helpLinkUrl = GetFieldLabel(registrationFields, ApiSettings.FormFields.NeedHelpButtonUrl);
            }
        }
    }
}
