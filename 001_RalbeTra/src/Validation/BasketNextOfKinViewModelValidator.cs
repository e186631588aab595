/*
 * Checks only the next-of-kin email, using FluentValidation's ASP.NET Core-compatible check for a
 * single @ that is neither first nor last; no rule makes the field required.
 */
using FluentValidation;
using FluentValidation.Validators;
using RalbeTra.Common;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public class BasketNextOfKinViewModelValidator : AbstractValidator<BasketNextOfKinViewModel>
    {
        public BasketNextOfKinViewModelValidator()
        {
            RuleFor(model => model.Email)
                .EmailAddress(EmailValidationMode.AspNetCoreCompatible)
                .WithMessage(AppResources.Registration_Email_NotAnEmail);
        }
    }
}
