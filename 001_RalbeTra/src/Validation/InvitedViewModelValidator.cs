/*
 * Rules for setting a PIN on the invited screen: the PIN and its confirmation must be non-empty,
 * and the confirmation must equal the PIN.
 */
using FluentValidation;
using RalbeTra.Common;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public class InvitedViewModelValidator : AbstractValidator<InvitedViewModel>
	{
        public InvitedViewModelValidator()
        {
            RuleFor(model => model.Pin)
                .NotEmpty()
                .WithMessage(AppResources.Registration_Pin_NotEmpty);

            // ConfirmPin has two independent rules, so an empty confirmation for a non-empty PIN
            // yields two messages for ConfirmPin.
            RuleFor(model => model.ConfirmPin)
                .NotEmpty()
                .WithMessage(AppResources.Registration_Pin_NotEmpty);

            RuleFor(x => x.ConfirmPin)
                .Must(PasswordsMatch)
                .WithMessage(AppResources.Pin_Must_Match);
        }

        public static bool PasswordsMatch(InvitedViewModel operation, string password)
        {
            if (operation.Pin != password)
                return false;

            return true;
        }
	}
}
