/*
 * Rules for the billing form: first and last name, first address line, city and postcode must be
 * non-empty. The state code is required only while the view model's IsStateCodeVisible flag is
 * set.
 */
using FluentValidation;
using RalbeTra.Common;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public class CheckoutViewModelValidator : AbstractValidator<BasketBillingViewModel>
	{
        public CheckoutViewModelValidator()
        {
            RuleFor(model => model.FirstName)
                .NotEmpty()
                .WithMessage(AppResources.Checkout_FirstName_NotEmpty);

            RuleFor(model => model.LastName)
                .NotEmpty()
                .WithMessage(AppResources.Checkout_LastName_NotEmpty);

            RuleFor(model => model.AddressLine1)
                .NotEmpty()
                .WithMessage(AppResources.Checkout_AddressLine1_NotEmpty);

            RuleFor(model => model.City)
                .NotEmpty()
                .WithMessage(AppResources.Checkout_City_NotEmpty);

            RuleFor(model => model.Postcode)
                .NotEmpty()
                .WithMessage(AppResources.Checkout_Postcode_NotEmpty);

            // The predicate reads the flag from the whole view model; when the flag is false, any
            // value, null included, passes, so a hidden state field never fails validation.
            RuleFor(model => model.StateCode)
                .Must((vm, s) =>
                {
                    if (vm.IsStateCodeVisible)
                    {
                        return !string.IsNullOrEmpty(s);
                    }

                    return true;
                })
                .WithMessage(AppResources.Checkout_StateCode_NotEmpty);
        }
	}
}
