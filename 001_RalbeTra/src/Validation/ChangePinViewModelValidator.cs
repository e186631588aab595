/*
 * Rules for changing a PIN: the current and new PIN must be non-empty, and the confirmation must
 * equal the new PIN.
 */
using FluentValidation;
using RalbeTra.Common;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public class ChangePinViewModelValidator : AbstractValidator<ChangePinViewModel>
	{
        public ChangePinViewModelValidator()
        {
            RuleFor(model => model.CurrentPin)
                .NotEmpty()
                .WithMessage(AppResources.ChangePin_CurrentPin_NotEmpty);

            RuleFor(model => model.NewPin)
                .NotEmpty()
                .WithMessage(AppResources.ChangePin_NewPin_NotEmpty);

            RuleFor(x => x.ConfirmNewPin)
                .Must(PasswordsMatch)
                .WithMessage(AppResources.ChangePin_ConfirmNewPin_MustMatch);
        }

        /// <summary>
        /// Plain string equality against NewPin: "1234" and "1234" match, "1234" and "12345" do
        /// not, and two nulls also count as matching, leaving the empty new PIN to the NewPin rule.
        /// </summary>
        public static bool PasswordsMatch(ChangePinViewModel operation, string password)
        {
            if (operation.NewPin != password)
                return false;

            return true;
        }
	}
}
