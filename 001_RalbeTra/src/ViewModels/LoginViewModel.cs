using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Member;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Login View Model
    /// </summary>
    /// <seealso cref="RalbeTra.ViewModels.Base.ViewModelBase" />
    public class LoginViewModel : ViewModelBase
    {
        #region Fields

        private readonly IApplicationService applicationService;
        private readonly IAnalyticsService analyticsService;
        private readonly IMemberService memberService;
        private bool canExecuteLoginCommand;
        private string pin;
        private string restartRegisterCommandLabel;
        private ApiSettings settings;
        private string pinHint;
        private string pinLabel;
        private string introText;
        private string loginCommandLabel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginViewModel" /> class.
        /// </summary>
        /// <param name="memberService">The member service.</param>
        /// <param name="applicationService">The application service.</param>
        /// <param name="analyticsService">The analytics service.</param>
        public LoginViewModel(IMemberService memberService, IApplicationService applicationService, IAnalyticsService analyticsService)
        {
            this.memberService = memberService;
            this.applicationService = applicationService;
            this.analyticsService = analyticsService;

            LoginCommand = new AsyncCommand(ExecuteLoginCommand, CanExecuteLoginCommand);
            ReRegisterCommand = new AsyncCommand(ExecuteReRegisterCommand);
        }

        /// <summary>
        /// Gets the login command label.
        /// </summary>
        /// <value>
        /// The login command label.
        /// </value>
        public string LoginCommandLabel
        {
            get => loginCommandLabel;
            set => SetProperty(ref loginCommandLabel, value);
        }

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
        /// Gets the login command.
        /// </summary>
        /// <value>
        /// The login command.
        /// </value>
        public AsyncCommand LoginCommand { get; }

        /// <summary>
        /// Gets the pin.
        /// </summary>
        /// <value>
        /// The pin.
        /// </value>
        public string Pin
        {
            get => pin;
            // Each change to the PIN re-checks whether Login can run, so the button follows the
            // input.
            set => SetProperty(ref pin, value, nameof(Pin), () => LoginCommand.RaiseCanExecuteChanged());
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
        /// Gets the re register command.
        /// </summary>
        /// <value>
        /// The re register command.
        /// </value>
        public AsyncCommand ReRegisterCommand { get; }

        /// <summary>
        /// Gets the re register command label.
        /// </summary>
        /// <value>
        /// The re register command label.
        /// </value>
        public string ReRegisterCommandLabel
        {
            get => restartRegisterCommandLabel;
            set => SetProperty(ref restartRegisterCommandLabel, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialises the asynchronous.
        /// </summary>
        /// <returns></returns>
        public override async Task InitialiseAsync()
        {
            // The settings are cached and not force-refreshed. Any exception here is not caught in
            // this method and reaches whatever awaited InitialiseAsync.
            settings = await applicationService.Settings(false);

            Dictionary<ApiSettings.FormFields, ApiFormFieldItem> loginFields = GetFields(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.Login);

            PinLabel = GetFieldLabel(loginFields, ApiSettings.FormFields.Pin);
            PinHint = GetFieldHint(loginFields, ApiSettings.FormFields.Pin);
            IntroText = GetFieldGroupHelpText(settings.FormFieldGroupItems, ApiSettings.FormFieldGroups.Login);
            LoginCommandLabel = GetFieldLabel(loginFields, ApiSettings.FormFields.Button);
            ReRegisterCommandLabel = GetFieldLabel(loginFields, ApiSettings.FormFields.ReRegister);
        }

        /// <summary>
        /// Determines whether this instance [can execute login command] the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute login command] the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        internal bool CanExecuteLoginCommand(object param)
        {
            // Login is enabled whenever the PIN is non-empty; its length and format are left to
            // the server.
            bool temp = !string.IsNullOrEmpty(Pin);

            CommandRaiseCanExecuteChanged(temp);

            return temp;
        }

        /// <summary>
        /// Executes the login command.
        /// </summary>
        /// <returns></returns>
        internal async Task ExecuteLoginCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                // Only the PIN is sent. The raw value goes to the server untrimmed, unlike the
                // registration form.
                LoginStatus loginModel = await memberService.Login(new Member { Pin = Pin });

                if (loginModel.Success)
                {
                    await NavigationService.NavigateToAsync<MainViewModel>();
                }
                else
                {
                    // The server's message is shown when it gives one; otherwise the generic login
                    // error text is used.
                    string error = string.IsNullOrEmpty(loginModel.ErrorMessage) ? AppResources.LoginError : loginModel.ErrorMessage;
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = error, IsSuccess = false });
                }
            }
            catch (Exception ex)
            {
                // Exceptions show only the generic text, not the exception message, unlike
                // registration.
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.LoginError, IsSuccess = false });
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Executes the re register command.
        /// </summary>
        /// <returns></returns>
        internal async Task ExecuteReRegisterCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            // Clearing the device GUID drops this device's registration before starting again from
            // the invite screen.
            Settings.DeviceGuid = Guid.Empty;
            
            await NavigationService.NavigateToAsync<RequestInviteViewModel>();

            IsBusy = false;
        }

        /// <summary>
        /// Command the raise can execute changed.
        /// </summary>
        /// <param name="flag">if set to <c>true</c> [flag].</param>
        private void CommandRaiseCanExecuteChanged(bool flag)
        {
            // Same guard as registration: it avoids re-raising when CanExecute is evaluated with
            // an unchanged result.
            if (canExecuteLoginCommand == flag)
            {
                return;
            }

            canExecuteLoginCommand = flag;
            LoginCommand.RaiseCanExecuteChanged();
        }

        #endregion Methods
    }
}
