using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Api;
using RalbeTra.Services.Application;
using RalbeTra.Services.Member;
using RalbeTra.Themes;
using RalbeTra.ViewModels.Base;
using RalbeTra.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Invited View Model
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public class InvitedViewModel : ViewModelBase<ParameterInvite>
    {
        #region Fields

        private readonly IApplicationService applicationService;
        private readonly IMemberService memberService;
        private readonly IThemeTask themeTask;
        private readonly IAnalyticsService analyticsService;
        private readonly IApiService apiService;
        private string cancelButtonLabel;
        private bool canExecuteRegisterCommand;
        private string continueCommandLabel;
        private string confirmPin;
        private string confirmPinHint;
        private string confirmPinLabel;
        private string helpButtonLabel;
        private string introText;
        private string mobileNumber;
        private string mobileNumberHint;
        private string mobileNumberLabel;
        private string pin;
        private string pinHint;
        private string pinLabel;
        private string registrationCode;
        private string registrationCodeHint;
        private string registrationCodeLabel;
        private bool showRegistrationCodeField;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvitedViewModel" /> class.
        /// </summary>
        /// <param name="applicationService">The application service.</param>
        /// <param name="memberService">The member service.</param>
        /// <param name="themeTask">The theme task.</param>
        /// <param name="analyticsService">The analytics service.</param>
        /// <param name="apiService">The API service.</param>
        public InvitedViewModel(IApplicationService applicationService, IMemberService memberService, IThemeTask themeTask, IAnalyticsService analyticsService, IApiService apiService)
        {
            this.applicationService = applicationService;
            this.memberService = memberService;
            this.themeTask = themeTask;
            this.analyticsService = analyticsService;
            this.apiService = apiService;

            CancelCommand = new AsyncCommand(ExecuteCancelCommand);
            HelpCommand = new AsyncCommand(ExecuteHelpCommand);
            ContinueCommand = new AsyncCommand(ExecuteRegisterCommand, CanExecuteRegisterCommand);
        }

        /// <summary>
        /// Gets the cancel button label.
        /// </summary>
        /// <value>
        /// The cancel button label.
        /// </value>
        public string CancelButtonLabel
        {
            get => cancelButtonLabel;
            set => SetProperty(ref cancelButtonLabel, value);
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public AsyncCommand CancelCommand { get; }

        /// <summary>
        /// Gets the continue command label.
        /// </summary>
        /// <value>
        /// The continue command label.
        /// </value>
        public string ContinueCommandLabel
        {
            get => continueCommandLabel;
            set => SetProperty(ref continueCommandLabel, value);
        }

        /// <summary>
        /// Gets the continue command.
        /// </summary>
        /// <value>
        /// The continue command.
        /// </value>
        public AsyncCommand ContinueCommand { get; }

        /// <summary>
        /// Gets the confirm pin.
        /// </summary>
        /// <value>
        /// The confirm pin.
        /// </value>
        public string ConfirmPin
        {
            get => confirmPin;
            set => SetProperty(ref confirmPin, value, nameof(ConfirmPin), () => ContinueCommand.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Gets the confirm pin hint.
        /// </summary>
        /// <value>
        /// The confirm pin hint.
        /// </value>
        public string ConfirmPinHint
        {
            get => confirmPinHint;
            set => SetProperty(ref confirmPinHint, value);
        }

        /// <summary>
        /// Gets the confirm pin label.
        /// </summary>
        /// <value>
        /// The confirm pin label.
        /// </value>
        public string ConfirmPinLabel
        {
            get => confirmPinLabel;
            set => SetProperty(ref confirmPinLabel, value);
        }

        /// <summary>
        /// Gets the help button label.
        /// </summary>
        /// <value>
        /// The help button label.
        /// </value>
        public string HelpButtonLabel
        {
            get => helpButtonLabel;
            set => SetProperty(ref helpButtonLabel, value);
        }

        /// <summary>
        /// Gets the help command.
        /// </summary>
        /// <value>
        /// The help command.
        /// </value>
        public AsyncCommand HelpCommand { get; }

        /// <summary>
        /// Gets the intro text.
        /// </summary>
        /// <value>
        /// The intro text.
        /// </value>
        public string IntroText
        {
            get => introText;
            set => SetProperty(ref introText, value);
        }

        /// <summary>
        /// Gets the mobile number.
        /// </summary>
        /// <value>
        /// The mobile number.
        /// </value>
        public string MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value);
        }

        /// <summary>
        /// Gets the mobile number hint.
        /// </summary>
        /// <value>
        /// The mobile number hint.
        /// </value>
        public string MobileNumberHint
        {
            get => mobileNumberHint;
            set => SetProperty(ref mobileNumberHint, value);
        }

        /// <summary>
        /// Gets the mobile number label.
        /// </summary>
        /// <value>
        /// The mobile number label.
        /// </value>
        public string MobileNumberLabel
        {
            get => mobileNumberLabel;
            set => SetProperty(ref mobileNumberLabel, value);
        }

        /// <summary>
        /// Gets the pin.
        /// </summary>
        /// <value>
        /// The pin.
        /// </value>
        public string Pin
        {
            get => pin;
            set => SetProperty(ref pin, value, nameof(Pin), () => ContinueCommand.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Gets the pin hint.
        /// </summary>
        /// <value>
        /// The pin hint.
        /// </value>
        public string PinHint
        {
            get => pinHint;
            set => SetProperty(ref pinHint, value);
        }

        /// <summary>
        /// Gets the pin label.
        /// </summary>
        /// <value>
        /// The pin label.
        /// </value>
        public string PinLabel
        {
            get => pinLabel;
            set => SetProperty(ref pinLabel, value);
        }

        /// <summary>
        /// Gets the registration code.
        /// </summary>
        /// <value>
        /// The registration code.
        /// </value>
        public string RegistrationCode
        {
            get => registrationCode;
            set => SetProperty(ref registrationCode, value);
        }

        /// <summary>
        /// Gets the registration code hint.
        /// </summary>
        /// <value>
        /// The registration code hint.
        /// </value>
        public string RegistrationCodeHint
        {
            get => registrationCodeHint;
            set => SetProperty(ref registrationCodeHint, value);
        }

        /// <summary>
        /// Gets the registration code label.
        /// </summary>
        /// <value>
        /// The registration code label.
        /// </value>
        public string RegistrationCodeLabel
        {
            get => registrationCodeLabel;
            set => SetProperty(ref registrationCodeLabel, value);
        }

        /// <summary>
        /// Gets a value indicating whether [show registration code field].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show registration code field]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowRegistrationCodeField
        {
            get => showRegistrationCodeField;
            set => SetProperty(ref showRegistrationCodeField, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialises the asynchronous.
        /// </summary>
        /// <returns></returns>
        public override async Task InitialiseAsync()
        {
            // Without a parameter no code is known in advance, so the registration code field is
            // shown for the user to fill in.
            await InitialiseAsync(null);
        }

        /// <summary>
        /// Initialises the asynchronous.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public override async Task InitialiseAsync(ParameterInvite parameter)
        {
            // A link names the institution it was sent for; LoadInstance loads its client and
            // settings.
            if (parameter?.Instance != null)
            {
                await LoadInstance(parameter.Instance).ConfigureAwait(false);
            }
            else
            {
                // Settings are not forced here, so a cached copy for the current institution may be
                // used.
                await LoadValues(false).ConfigureAwait(false);
            }

            RegistrationCode = parameter?.Code;

            // The code field is hidden only when the invite parameter already carries a code; a
            // null or empty code shows it.
            ShowRegistrationCodeField = string.IsNullOrEmpty(RegistrationCode);
        }

        /// <summary>
        /// Determines whether this instance [can execute register command] the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute register command] the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        internal bool CanExecuteRegisterCommand(object param)
        {
            // Continue is enabled only when both the PIN and its confirmation are non-empty.
            // Whether they match is left to ValidationController.
            var temp = !string.IsNullOrEmpty(Pin);
            if (string.IsNullOrEmpty(ConfirmPin))
            {
                temp = false;
            }

            // CanExecute runs whenever the command asks, so the flag only changes when the result
            // changes, which keeps CommandRaiseCanExecuteChanged from raising the event again and
            // looping.
            CommandRaiseCanExecuteChanged(temp);

            return temp;
        }

        /// <summary>
        /// Command the raise can execute changed.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        internal void CommandRaiseCanExecuteChanged(bool flag)
        {
            // A repeat of the last value returns early, so CanExecuteChanged fires only on a real
            // transition.
            if (canExecuteRegisterCommand == flag)
            {
                return;
            }

            canExecuteRegisterCommand = flag;
            ContinueCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        /// <returns></returns>
        internal async Task ExecuteCancelCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            await NavigationService.NavigateToAsync<RequestInviteViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Executes the help command.
        /// </summary>
        /// <returns></returns>
        internal async Task ExecuteHelpCommand()
        {
            IsBusy = true;
            // The help URL comes from the member service; when it is null or empty the page is not
            // opened and only the busy state is cleared.
            var helpurl = await memberService.GetRegistrationHelpUrl();

            if (!string.IsNullOrEmpty(helpurl))
            {
                await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(new ParameterString { ParameterValue = helpurl });
            }

            IsBusy = false;
        }

        /// <summary>
        /// Executes the register command.
        /// </summary>
        /// <returns></returns>
        internal async Task ExecuteRegisterCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            // Continue is disabled while the request runs, so a second tap cannot send a second
            // pre-registration.
            CommandRaiseCanExecuteChanged(false);

            ValidationResult validatorResult = ValidationController.Validate(this);
            // Errors from the previous attempt are cleared after validating and before adding new
            // ones, so only the current result is shown.
            ClearErrors();

            if (!validatorResult.IsValid)
            {
                AddError(validatorResult);
            }
            else
            {
                try
                {
                    var preRegister = await memberService.PreRegister(ToDataObject()).ConfigureAwait(false);

                    if (preRegister)
                    {
                        await NavigationService.NavigateToAsync<MainViewModel>();
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.RegistrationError, IsSuccess = false });
                    }
                }
                catch (Exception ex)
                {
                    // The exception message is shown to the user as it is, and the exception is
                    // also tracked.
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = ex.Message, IsSuccess = false });
                    analyticsService.TrackException(ex);
                }
            }

            IsBusy = false;

            // Continue is re-enabled after every outcome, including a validation failure or an
            // error, even if the PIN fields are now empty; the next CanExecute check corrects it.
            CommandRaiseCanExecuteChanged(true);
        }

        /// <summary>
        /// Loads the instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        internal async Task LoadInstance(string instance)
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                // The comparison ignores case, so "Uni" and "uni" count as the current institution
                // and no server lookup is made.
                var sameTheme = string.Equals(Settings.ThemeName, instance, StringComparison.CurrentCultureIgnoreCase);
                if (!sameTheme)
                {
#pragma warning disable CA1031 // Do not catch general exception types
                    var instituion = await applicationService.GetInstitution(instance).ConfigureAwait(false);
#pragma warning restore CA1031 // Do not catch general exception types

                    Settings.ApiBaseUrl = instituion.Url;
                    Settings.ApiKey = instituion.ApiKey;
                    Settings.TrackingId = instituion.TrackingId;
                    Settings.IconName = instituion.IconName;
                    Settings.InstitutionName = instituion.Name;
                    Settings.ThemeName = instituion.ThemeName;
                    Settings.TopBarBg = "#" + instituion.TopBarBg;
                    Settings.TopBarText = "#" + instituion.TopBarText;
                    Settings.ButtonEnable = "#" + instituion.ButtonEnable;
                    Settings.ButtonDisable = "#" + instituion.ButtonDisable;
                    Settings.ButtonPressed = "#" + instituion.ButtonPressed;
                    Settings.ButtonText = "#" + instituion.ButtonText;

#pragma warning disable CA1031 // Do not catch general exception types
                    // The API client is rebuilt on the current thread, while the theme is applied
                    // on the main thread without waiting, so the theme may change after the labels
                    // load.
                    apiService.ChangeClient();
                    MainThread.BeginInvokeOnMainThread(() => themeTask.ApplyTheme());
#pragma warning restore CA1031 // Do not catch general exception types
                }

                // Settings are force-refreshed only when the institution changed, because the
                // cache then belongs to the old server.
                await LoadValues(!sameTheme).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Loads the values.
        /// </summary>
        /// <param name="forceRefresh">if set to <c>true</c> [force refresh].</param>
        /// <returns></returns>
        internal async Task LoadValues(bool forceRefresh)
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                // Labels, hints and the title come from the server's form field groups: the
                // confirm-registration group for the fields and the request-invite group for the
                // buttons.
                ApiSettings settings = await applicationService.Settings(forceRefresh).ConfigureAwait(false);

                Dictionary<ApiSettings.FormFields, ApiFormFieldItem> registrationFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.ConfirmRegistration);

                IntroText = GetFieldGroupHelpText(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.ConfirmRegistration);
                PinLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.Pin);
                PinHint = GetFieldHint(registrationFields, ApiSettings.FormFields.Pin);
                RegistrationCodeHint = GetFieldHint(registrationFields, ApiSettings.FormFields.ValidationCode);
                RegistrationCodeLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.ValidationCode);
                ConfirmPinLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.ConfirmPin);
                ConfirmPinHint = GetFieldHint(registrationFields, ApiSettings.FormFields.ConfirmPin);
                MobileNumberLabel = GetFieldLabel(registrationFields, ApiSettings.FormFields.MobileNumber);
                MobileNumberHint = GetFieldHint(registrationFields, ApiSettings.FormFields.MobileNumber);
                Title = GetFieldLabel(registrationFields, ApiSettings.FormFields.Title);

                Dictionary<ApiSettings.FormFields, ApiFormFieldItem> inviteFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.RequestInvite);

                HelpButtonLabel = GetFieldLabel(inviteFields, ApiSettings.FormFields.NeedHelpButton);
                CancelButtonLabel = GetFieldLabel(inviteFields, ApiSettings.FormFields.TryAgainButton);
                ContinueCommandLabel = GetFieldLabel(inviteFields, ApiSettings.FormFields.SubmitButton);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// To the data object.
        /// </summary>
        /// <returns></returns>
        internal Member ToDataObject()
        {
            // Values are trimmed before sending, so " 1234 " is sent as "1234"; null fields stay
            // null.
            return new Member
            {
                MobileNumber = mobileNumber?.Trim(),
                PreRegistrationCode = RegistrationCode?.Trim(),
                Pin = Pin?.Trim()
            };
        }
        #endregion Methods
    }
}
