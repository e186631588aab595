/*
 * Collects a delivery address for the basket, prefilled from the delivery details passed in, and
 * submits it as the chosen fulfilment. Labels, hints and the intro text come from the Delivery
 * field group of the cached API settings and are fixed once the constructor has run.
 * InitialiseAsync fills the form and loads the country list. DeliverCommand validates the form,
 * builds a BasketFulfilment from the current field values and returns the server's reply to the
 * caller through SetResultAndClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Cache;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.ViewModels.Base;
using RalbeTra.Validation;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Takes a DeliveryInformation on initialisation and hands back a BasketFulfilment as its
    /// result.
    /// </summary>
    public class BasketDeliveryInformationViewModel : ViewModelBase<DeliveryInformation, BasketFulfilment>
    {
        private readonly IApplicationService applicationService;
        private readonly IBasketService basketService;
        private readonly ICache cache;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Zero when no delivery details were passed in; sent back unchanged in the fulfilment.
        /// </summary>
        private long transactionId;
        private string addressLine1;
        private string addressLine2;
        private string addressLine3;
        private Country country;
        private List<Country> countryOptions;
        private string name;
        private string postcode;

        public BasketDeliveryInformationViewModel(IApplicationService applicationService,
            IBasketService basketService,
            ICache cache,
            IAnalyticsService analyticsService)
        {
            this.applicationService = applicationService;
            this.basketService = basketService;
            this.cache = cache;
            this.analyticsService = analyticsService;

            Title = AppResources.Delivery;
            DeliverCommand = new AsyncCommand(ExecuteDeliverCommand);

            // Read once from the cache; when the key holds nothing, settings is null and null
            // group items are passed on to the field lookups.
            ApiSettings settings = cache.Get<ApiSettings>("ApiSettingsKey");
            var fields = GetFields(settings?.FormFieldGroupItems, ApiSettings.FormFieldGroups.Delivery);
            IntroText = GetFieldGroupHelpText(settings?.FormFieldGroupItems, ApiSettings.FormFieldGroups.Delivery);

            NameLabel = GetFieldLabel(fields, ApiSettings.FormFields.Addressee);
            NameHint = GetFieldHint(fields, ApiSettings.FormFields.Addressee);
            AddressLine1Label = GetFieldLabel(fields, ApiSettings.FormFields.AddressLine1);
            AddressLine1Hint = GetFieldHint(fields, ApiSettings.FormFields.AddressLine1);
            AddressLine2Label = GetFieldLabel(fields, ApiSettings.FormFields.AddressLine2);
            AddressLine2Hint = GetFieldHint(fields, ApiSettings.FormFields.AddressLine2);
            AddressLine3Label = GetFieldLabel(fields, ApiSettings.FormFields.AddressLine3);
            AddressLine3Hint = GetFieldHint(fields, ApiSettings.FormFields.AddressLine3);
            PostcodeLabel = GetFieldLabel(fields, ApiSettings.FormFields.Postcode);
            PostcodeHint = GetFieldHint(fields, ApiSettings.FormFields.Postcode);
            CountryLabel = GetFieldLabel(fields, ApiSettings.FormFields.Country);
            CountryHint = GetFieldHint(fields, ApiSettings.FormFields.Country);
        }

        public string IntroText { get; }

        public string NameLabel { get; }

        public string NameHint { get; }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public string AddressLine1Label { get; }

        public string AddressLine1Hint { get; }

        public string AddressLine1
        {
            get => addressLine1;
            set => SetProperty(ref addressLine1, value);
        }

        public string AddressLine2Label { get; }

        public string AddressLine2Hint { get; }

        public string AddressLine2
        {
            get => addressLine2;
            set => SetProperty(ref addressLine2, value);
        }

        public string AddressLine3Label { get; }

        public string AddressLine3Hint { get; }

        public string AddressLine3
        {
            get => addressLine3;
            set => SetProperty(ref addressLine3, value);
        }

        public string PostcodeLabel { get; }

        public string PostcodeHint { get; }

        public string Postcode
        {
            get => postcode;
            set => SetProperty(ref postcode, value);
        }

        public string CountryLabel { get; }

        public string CountryHint { get; }

        public Country Country
        {
            get => country;
            set => SetProperty(ref country, value);
        }

        public List<Country> CountryOptions
        {
            get => countryOptions;
            set => SetProperty(ref countryOptions, value);
        }

        public string DeliverCommandLabel => AppResources.Proceed_To_Checkout;

        public AsyncCommand DeliverCommand { get; }

        /// <summary>
        /// Field values are copied in before the await, so the form shows the passed address even
        /// if the country list fails to load.
        /// </summary>
        public override async Task InitialiseAsync(DeliveryInformation deliveryInformation)
        {
            IsBusy = true;

            //Cache the value we receive as this is the only way we can send it back to the API
            transactionId = deliveryInformation?.TransactionId ?? 0;
            Name = deliveryInformation?.Addressee;
            AddressLine1 = deliveryInformation?.Address?.Line1;
            AddressLine2 = deliveryInformation?.Address?.Line2;
            AddressLine3 = deliveryInformation?.Address?.Line3;
            Postcode = deliveryInformation?.Address?.Postcode;
            var countryCode = deliveryInformation?.Address?.CountryCode;

            try
            {
                var countries = await applicationService.Countries().ConfigureAwait(false);

                // A known code selects its matching country and falls back to the first in the
                // list when none matches; with no code the first country is chosen. For example, a
                // code absent from the list still leaves the first country selected.
                if (countryCode != null)
                {
                    Country = countries?.FirstOrDefault(x => x.Code == countryCode) ?? countries.First();
                }
                else
                {
                    Country = countries?.First();
                }

                // Options are assigned after the selection and come from the same list, so the
                // selected Country is one of the option instances.
                CountryOptions = countries;
            }
            catch (Exception ex)
            {
                // A failure is only logged: the prefilled text fields stay and the country picker
                // is left without options.
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Builds the request from the current bound values; SelectedOption is always 2 here, and
        /// CountryCode is null when no country is selected.
        /// </summary>
        private BasketFulfilment CreateDeliveryDto()
        {
            return new BasketFulfilment
            {
                TransactionId = transactionId,
                SelectedOption = 2,
                DeliveryInformation = new DeliveryInformation
                {
                    Addressee = Name,
                    Address = new Address
                    {

                        Line1 = AddressLine1,
                        Line2 = AddressLine2,
                        Line3 = AddressLine3,
                        Postcode = Postcode,
                        CountryCode = Country?.Code
                    }
                }
            };
        }

        private async Task ExecuteDeliverCommand()
        {
            IsBusy = true;

            try
            {
                // Validation runs on the view model itself; errors from an earlier attempt are
                // cleared before the new ones are added, so only current problems show.
                ValidationResult validationResult = ValidationController.Validate(this);

                ClearErrors();

                if (!validationResult.IsValid)
                {
                    AddError(validationResult);
                }
                else
                {
                    BasketFulfilment deliveryDto = CreateDeliveryDto();

                    BasketFulfilment result = await basketService.SubmitDeliveryInformation(deliveryDto).ConfigureAwait(false);

                    // The fulfilment returned by the server, not the one sent, becomes this page's
                    // result before it closes.
                    await SetResultAndClose(result);
                }
            }
            catch (Exception ex)
            {
                // Submit failures are logged with no message to the user, and the page stays open
                // with its values.
                analyticsService.TrackException(ex);
            }

            // Reached on every path, because both validation and submit run inside the try.
            IsBusy = false;
        }
    }
}
