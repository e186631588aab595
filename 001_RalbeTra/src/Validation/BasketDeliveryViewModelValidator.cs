/*
 * FluentValidation rules for the basket delivery form: name, both address lines, country and
 * postcode must each be non-empty. Each rule reports its own message taken from AppResources.
 */
using FluentValidation;
using RalbeTra.Common;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public class BasketDeliveryViewModelValidator : AbstractValidator<BasketDeliveryInformationViewModel>
    {
        public BasketDeliveryViewModelValidator()
        {
            RuleFor(model => model.Name)
                .NotEmpty()
                 .WithMessage(AppResources.Checkout_Name_NotEmpty);

            RuleFor(model => model.AddressLine1)
                .NotEmpty()
                 .WithMessage(AppResources.Checkout_AddressLine1_NotEmpty);

            // The second address line is required here, while the billing rules below do not check
            // one at all.
            RuleFor(model => model.AddressLine2)
                .NotEmpty()
                 .WithMessage(AppResources.Checkout_AddressLine2_NotEmpty);

            RuleFor(model => model.Country)
                .NotEmpty()
                 .WithMessage(AppResources.Checkout_Country_NotEmpty);

            RuleFor(model => model.Postcode)
                .NotEmpty()
                 .WithMessage(AppResources.Checkout_Postcode_NotEmpty);
        }
    }
}
