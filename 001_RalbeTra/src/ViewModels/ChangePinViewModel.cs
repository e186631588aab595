/*
 * Form for changing the member's PIN. Its labels, hints and intro text are read once, in the
 * constructor, from API settings held in the cache under the change-PIN field group. Setting any
 * of the three PIN fields re-queries the command, which needs all three fields non-empty and no
 * change running. Executing validates the form, then shows errors or calls the member service; on
 * success it clears the fields, and either way it reports the outcome in a message popup.
 * canExecuteChangePinCommand holds the last enabled state so that the change event is raised only
 * when that state flips.
 */
using System;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Member;
using RalbeTra.Validation;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
	public class ChangePinViewModel : ViewModelBase
	{
		private readonly IAnalyticsService analyticsService;

		private readonly ICache cache;

		private readonly IMemberService memberService;

		/// <summary>
		/// Last enabled state reported. CommandRaiseCanExecuteChanged compares against it, so when
		/// that event makes CanExecute run again with the same result, nothing is raised a second
		/// time.
		/// </summary>
		private bool canExecuteChangePinCommand;

		private string confirmNewPin;

		private string currentPin;

		private string newPin;

		private string successMessage;

		public AsyncCommand ChangePinCommand { get; }

		public string ChangePinCommandLabel { get; }

		public string ConfirmNewPin
		{
			get
			{
				return confirmNewPin;
			}
			set
			{
				SetProperty(ref confirmNewPin, value, "ConfirmNewPin", () => ChangePinCommand.RaiseCanExecuteChanged());
			}
		}

		public string ConfirmNewPinHint { get; }

		public string ConfirmNewPinLabel { get; }

		public string CurrentPin
		{
			get
			{
				return currentPin;
			}
			set
			{
				SetProperty(ref currentPin, value, "CurrentPin", () => ChangePinCommand.RaiseCanExecuteChanged());
			}
		}

		public string CurrentPinHint { get; }

		public string CurrentPinLabel { get; }

		public string IntroText { get; }

		public string NewPin
		{
			get
			{
				return newPin;
			}
			set
			{
				SetProperty(ref newPin, value, "NewPin", () => ChangePinCommand.RaiseCanExecuteChanged());
			}
		}

		public string NewPinHint { get; }

		public string NewPinLabel { get; }

		public string SuccessMessage
		{
			get
			{
				return successMessage;
			}
			set
			{
				SetProperty(ref successMessage, value, "SuccessMessage");
			}
		}

		public ChangePinViewModel(IMemberService memberService, IAnalyticsService analyticsService, ICache cache)
		{
			this.memberService = memberService;
			this.analyticsService = analyticsService;
			this.cache = cache;
			Title = AppResources.ChangePin_Title;
			ChangePinCommand = new AsyncCommand(ExecuteChangePinCommand, CanExecuteChangePinCommand);
			// FormFieldGroupItems is read from these settings on the lines below, so the cache
			// must hold them under this key before the page is constructed.
			ApiSettings apiSettings = this.cache.Get("ApiSettingsKey", default(ApiSettings));
			// The change-PIN group's fields are looked up once and reused for each label and hint
			// below.
			var fieldGroupFields = GetFields(apiSettings.FormFieldGroupItems, ApiSettings.FormFieldGroups.ChangePin);
			IntroText = GetFieldGroupHelpText(apiSettings.FormFieldGroupItems, ApiSettings.FormFieldGroups.ChangePin);
			ChangePinCommandLabel = GetFieldLabel(fieldGroupFields, ApiSettings.FormFields.ChangePIN);
			NewPinLabel = GetFieldLabel(fieldGroupFields, ApiSettings.FormFields.NewPin);
			CurrentPinLabel = GetFieldLabel(fieldGroupFields, ApiSettings.FormFields.OldPin);
			ConfirmNewPinLabel = GetFieldLabel(fieldGroupFields, ApiSettings.FormFields.NewPinRepeat);
			NewPinHint = GetFieldHint(fieldGroupFields, ApiSettings.FormFields.NewPin);
			CurrentPinHint = GetFieldHint(fieldGroupFields, ApiSettings.FormFields.OldPin);
			ConfirmNewPinHint = GetFieldHint(fieldGroupFields, ApiSettings.FormFields.NewPinRepeat);
		}

		/// <summary>
		/// The command is enabled only when all three PIN fields are filled and no change is
		/// running; equality and format are left to validation on execute.
		/// </summary>
		internal bool CanExecuteChangePinCommand(object param)
		{
			// Example: CurrentPin "1234", NewPin "5678" and ConfirmNewPin "" give false; with all
			// three filled the result is true unless IsBusy is set.
			bool flag = !IsBusy && !string.IsNullOrEmpty(CurrentPin);
			if (string.IsNullOrEmpty(NewPin))
			{
				flag = false;
			}
			if (string.IsNullOrEmpty(ConfirmNewPin))
			{
				flag = false;
			}
			CommandRaiseCanExecuteChanged(flag);
			return flag;
		}

		internal async Task ExecuteChangePinCommand()
		{
			BusyMessage = AppResources.Waiting_General;
			IsBusy = true;
			// The command is disabled at once, before the awaits below, so a second tap cannot
			// start another change.
			CommandRaiseCanExecuteChanged(flag: false);
			ValidationResult validationResult = ValidationController.Validate(this);
			// Errors are cleared after validation and before new ones are added, so only this
			// attempt's errors remain.
			ClearErrors();
			if (!validationResult.IsValid)
			{
				AddError(validationResult);
			}
			else
			{
				try
				{
					// Only the current and new PIN are sent; ConfirmNewPin is not passed to the
					// service.
					if (await memberService.ChangePin(CurrentPin, NewPin))
					{
						// Each setter re-queries the command, and it stays disabled because IsBusy
						// is still true here.
						NewPin = string.Empty;
						CurrentPin = string.Empty;
						ConfirmNewPin = string.Empty;
						await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
						{
							Text = AppResources.ChangePin_SuccessMessage,
							IsSuccess = true
						});
					}
					else
					{
						await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
						{
							Text = AppResources.ChangePin_Error,
							IsSuccess = false
						});
					}
				}
				catch (Exception exception)
				{
					// A thrown error shows the same popup as a false result and is then tracked.
					await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
					{
						Text = AppResources.ChangePin_Error,
						IsSuccess = false
					});
					analyticsService.TrackException(exception);
				}
			}
			IsBusy = false;
			// The command is re-queried after IsBusy clears, so it is enabled again only if the
			// fields are still filled; after a success they are empty and it stays disabled.
			ChangePinCommand.RaiseCanExecuteChanged();
		}

		private void CommandRaiseCanExecuteChanged(bool flag)
		{
			if (canExecuteChangePinCommand != flag)
			{
				canExecuteChangePinCommand = flag;
				ChangePinCommand.RaiseCanExecuteChanged();
			}
		}
	}
}
