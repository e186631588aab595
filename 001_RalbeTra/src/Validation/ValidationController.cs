/*
 * Extension methods that run view models through their FluentValidation validators and convert the
 * outcome into the app's own ValidationResult and ValidationError types. Each typed Validate
 * overload creates a new validator and hands it to the generic Validate<T>, which runs it and maps
 * every failure through ToModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using RalbeTra.ViewModels;

namespace RalbeTra.Validation
{
    public static class ValidationController
    {
        public static IEnumerable<ValidationError> ToModel(IList<ValidationFailure> errors, string overridePropertyName = null)
        {
            var validationErrors = new List<ValidationError>();

            // A non-empty override name replaces every failure's property name, so all errors land
            // under that one key.
            Func<string, string, string> propertyFunc = (n, or) => string.IsNullOrEmpty(or)
                ? n
                : or;

            // A null or empty failure list gives an empty sequence rather than null.
            if (errors != null && errors.Any())
            {
                validationErrors.AddRange(errors.Select(validationFailure => new ValidationError(propertyFunc(validationFailure.PropertyName, overridePropertyName), validationFailure.ErrorMessage)));
            }

            return validationErrors;
        }

        public static ValidationResult Validate(this ChangePinViewModel view)
        {
            return view.Validate(new ChangePinViewModelValidator());
        }

        public static ValidationResult Validate(this BasketBillingViewModel view)
        {
            return view.Validate(new CheckoutViewModelValidator());
        }

        public static ValidationResult Validate(this InvitedViewModel view)
        {
            return view.Validate(new InvitedViewModelValidator());
        }

        public static ValidationResult Validate<T>(this T view, AbstractValidator<T> validator)
        {
            var result = validator.Validate(view);

            // ToModel runs without an override, so errors keep FluentValidation's property names,
            // such as ConfirmNewPin.
            return new ValidationResult(result.IsValid, ToModel(result.Errors));
        }

        public static ValidationResult Validate(this BasketNextOfKinViewModel view)
        {
            return view.Validate(new BasketNextOfKinViewModelValidator());
        }

        public static ValidationResult Validate(this BasketDeliveryInformationViewModel view)
        {
            return view.Validate(new BasketDeliveryViewModelValidator());
        }
    }
}
